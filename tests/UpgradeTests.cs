using UnityEngine;
using Xunit;

public class UpgradeTests : GameTest
{
    [Fact]
    public void BuyingAnUpgradeTakesItsPriceAndRaisesTheLevel()
    {
        GameManager gm = Menu();
        gm.balance = 450;
        Do("click TabAirCapacity");
        Do("click UpgradeAirCapacity");

        Assert.Equal(350, gm.balance);
        Assert.Equal(1, UpgradeManager.Instance().airCapacityLevel);
        Assert.Equal(0.55f, UpgradeManager.Instance().GetAirCapacity(), 3);
        Assert.Equal("200", Object.FindObjectOfType<UpgradeMenu>().lblAirCapacityUpgradePrice.text);
    }
}
