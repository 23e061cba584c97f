/*
 * Checks the main menu through the phone's commands: labels built from the saved record and level,
 * the tutorial that opens on first launch only, the upgrade buttons and prices, the shop's
 * level-locked, ad-unlocked and paid items, the no-ads purchase, the leaderboard and the
 * held-button feedback. Values a launch must read are seeded into PlayerPrefs before Menu(), and
 * Relaunch() checks what was saved. Assertions read both game fields and the lines the game
 * printed.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class MenuTests : GameTest
{
    static ShopController Shop { get { return Object.FindObjectOfType<ShopController>(); } }

    static string Action { get { return Phone.Find("Action").GetComponentInChildren<Text>().text; } }

    [Fact]
    public void MenuShowsRecordAndLevelWithTimeFrozenAndTheTutorialOnce()
    {
        PlayerPrefs.SetInt("record", 30);
        GameManager gm = Menu();
        Assert.Equal("MainScene", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.Contains("ad: banner", Printed);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal("30", gm.lblScore.text);
        Assert.Equal("LVL.0", gm.lblLevel.text);
        Assert.Equal("50", gm.lblNextLevelHeight.text);
        // 0.6 is the record 30 over level 0's height 50.
        Assert.Equal(0.6f, gm.levelProgress.fill.fillAmount, 3);
        Assert.Equal(30, gm.bestResultMark.position.y, 3);
        Assert.Equal("30", gm.betResultText.text);
        // The tutorial is not up after Menu's 0.1 second wait; it has opened by the further 0.5
        // seconds below, when it is closed.
        Assert.Null(Phone.Find("CloseTutorial"));

        Do("wait 0.5", "click CloseTutorial");
        Assert.Null(Phone.Find("CloseTutorial"));
        Do("click Tutor");
        Assert.NotNull(Phone.Find("CloseTutorial"));

        Do("click VK", "click FB", "click Twitter");
        Assert.Contains("open: https://vk.com/sampledevstudio", Printed);
        Assert.Contains("open: https://www.facebook.com/sampledevstudio/", Printed);
        Assert.Contains("open: https://twitter.com/sampledevstudio", Printed);

        // After a relaunch on the same PlayerPrefs it does not open again, so having shown it is
        // saved.
        Relaunch();
        Do("wait 1");
        Assert.Null(Phone.Find("CloseTutorial"));
    }

    [Fact]
    public void UpgradeTakesItsPriceRaisesTheLevelAndReachesTheFan()
    {
        PlayerPrefs.SetInt("Balance", 400);
        GameManager gm = Menu();
        Do("click UpgradeFanEnergy");

        // The first fan-energy upgrade cost 400 − 100 = 300.
        Assert.Equal(100, gm.balance);
        Assert.Equal(1, UpgradeManager.Instance().fanEnergyLevel);
        // The label shows the stored level plus one.
        Assert.Equal("LVL.2", gm.upgradeMenu.lblFanEnergyLevel.text);
        Assert.Equal("+40%", gm.upgradeMenu.lblFanEnergy.text);
        Assert.Equal("360", gm.upgradeMenu.lblFanEnergyUpgradePrice.text);
        // The 100 left is short of the next price 360, so the button is disabled.
        Assert.False(Phone.Find("UpgradeFanEnergy").interactable);

        Do("click TabAirCapacity");
        // This price of 100 equals the balance and the button stays enabled, so an exactly
        // affordable price counts as affordable.
        Assert.True(Phone.Find("UpgradeAirCapacity").interactable);
        Assert.Equal("100", gm.upgradeMenu.lblAirCapacityUpgradePrice.text);

        Do("click Play", "wait 2.5");
        // Energy 5 at level 0 becomes 6 at level 1.
        Assert.Equal(6, Object.FindObjectOfType<FanController>().maxEnergy);
    }

    [Fact]
    public void ShopBrowsesUnlocksByAdsAndSelects()
    {
        GameManager gm = Menu();
        Do("click Shop");
        Assert.Equal("Dog", Shop.GetComponentInChildren<Text>().text);
        Assert.Equal("select", Action);

        Do("click Next");
        // The second item is locked until level 1 and shows a hatch over its picture.
        Assert.Equal("LVL.1", Action);
        Assert.Contains("picture CellHatch: cell hatch", Show());
        Do("click Next");
        Assert.Equal("0/3", Action);
        // Each Action tap here plays one rewarded video and counts it; the third tap completes 3/3
        // and unlocks the item.
        Do("click Action", "click Action");
        Assert.Equal("2/3", Action);
        Assert.Contains("ad: rewarded video watched", Printed);
        Do("click Action");
        Assert.Equal("select", Action);
        Assert.DoesNotContain("picture CellHatch", Show());

        Do("click Next");
        Assert.Equal("buy no ads", Action);
        // Next from the fourth item wraps to the first, so the shop cycles through four items.
        Do("click Next");
        Assert.Equal("Dog", Shop.GetComponentInChildren<Text>().text);
        // Two steps back from the first wrap past the no-ads item to the third, which was unlocked
        // by ads above.
        Do("click Previous", "click Previous");
        Do("click Action");
        Assert.Equal("giraffe", gm.currentBalloonimal.id);
        // After selecting, the shop's Next button is no longer found, and the choice reaches every
        // FrameSelector, the menu ball and, after Play, the character.
        Assert.Null(Phone.Find("Next"));
        Assert.All(Object.FindObjectsOfType<FrameSelector>(), f => Assert.Equal(gm.currentBalloonimal.frameset, f.frameSet));
        Assert.Contains("picture Ball: giraffe 0", Show());
        Do("click Play", "wait 2.5");
        Assert.Contains("picture Character: giraffe 0", Show());
    }

    [Fact]
    public void NoAdsPurchaseIsRefusedUnpaidAndUnlocksOnceTheStoreSells()
    {
        GameManager gm = Menu();
        // Previous from the first item lands on the no-ads item, whose Action tries the store
        // purchase.
        Do("click Shop", "click Previous", "click Action", "click CloseShop", "click RestorePurchases");
        Assert.Contains("store: purchase of no_ads failed: unpaid", Printed);
        Assert.Contains("store: restore found nothing", Printed);
        Assert.True(Phone.Find("BuyNoAds").interactable);
        // The failed purchase leaves the no-ads balloonimal at index 3 locked.
        Assert.False(gm.balloonimals[3].acquired);

        gm = Relaunch();
        // Before this call the purchase failed as unpaid; after it the same purchase goes through.
        Store.SellForTests();
        Do("click BuyNoAds");
        Assert.Contains("store: no_ads purchased", Printed);
        Assert.False(Phone.Find("BuyNoAds").interactable);
        Assert.False(Phone.Find("RestorePurchases").interactable);
        Assert.Contains("picture BuyNoAds: buy button grey", Show());
        Assert.True(gm.balloonimals[3].acquired);

        Relaunch();
        // Three launches but two banners: the launch after the purchase shows none.
        Assert.Equal(2, Printed.Split("ad: banner").Length - 1);
    }

    [Fact]
    public void LeaderboardShowsTheSavedRecordOnly()
    {
        Menu();
        Do("click Leaderboard");
        // The trailing space matches the printed form "leaderboard <id>: <score>", and with no
        // saved record nothing is printed.
        Assert.DoesNotContain("leaderboard ", Printed);

        // This is set after launch with no relaunch, so the leaderboard reads PlayerPrefs at the
        // moment of the tap.
        PlayerPrefs.SetInt("record", 37);
        Do("click Leaderboard");
        Assert.Contains("leaderboard " + GPGSIds.leaderboard_leaderboard + ": 37", Printed);
    }

    [Fact]
    public void MenuButtonGrowsWhileHeldWithItsSound()
    {
        Menu();
        Button shop = Phone.Find("Shop");
        Phone.Down(shop);
        Assert.Equal(1.2f, shop.transform.localScale.x, 3);
        Assert.Contains("sound: button", Printed);
        Phone.Up(shop);
        Assert.Equal(1, shop.transform.localScale.x, 3);
    }
}
