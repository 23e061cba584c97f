/*
 * Pins down the game's numeric rules by seeding PlayerPrefs, launching, and comparing results. The
 * checks cover upgrade effects and prices per level, level heights and level-ups, and offline
 * earnings across pause, resume and quit. They also cover the death and payout paths, the
 * knock-out hit mode, and how balloonimal ownership is loaded and saved. Several checks move
 * objects directly, such as the character or a Can, then wait briefly for the game to react.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class RuleTests : GameTest
{
    [Fact]
    public void UpgradeEffectsAndPricesFollowTheirLevels()
    {
        PlayerPrefs.SetInt("FanEnergyLevel", 3);
        PlayerPrefs.SetInt("AirCapacityLevel", 1);
        PlayerPrefs.SetInt("OfflineEarningsLevel", 2);
        GameManager gm = Menu();
        UpgradeManager upgrades = UpgradeManager.Instance();
        // Fan energy is 5 + level, so level 3 gives 8.
        Assert.Equal(8, upgrades.GetFanEnergy());
        // With 300 at level 0 and 360 at level 1 (MenuTests), fan prices follow 300 + 60 per
        // level: 480 at level 3.
        Assert.Equal(480, upgrades.FanEnergyUpgradePrice());
        Assert.Equal(0.55f, upgrades.GetAirCapacity(), 3);
        // Air capacity follows 0.5 + 0.05 per level: 0.55 at level 1, 0.7 at level 4.
        Assert.Equal(0.7f, upgrades.GetAirCapacity(4), 3);
        Assert.Equal(200, upgrades.AirCapacityUpgradePrice());
        // Together with 50 an hour at level 0 and 100 at level 1 (RunTests), the hourly rate is 50
        // + 50 per level: 150 at level 2.
        Assert.Equal(150, upgrades.GetOfflineEarnings());
        Assert.Equal(3000, upgrades.OfflineEarningsUpgradePrice());
        Assert.Equal("+20%", gm.upgradeMenu.lblAirCapacity.text);
        Assert.Equal("+300%", gm.upgradeMenu.lblOfflineEarnings.text);

        Do("click Play", "wait 2.5");
        Assert.Equal(8, Fan.maxEnergy);
        Character.transform.position = Character.transform.position + new Vector3(0, 1, 0);
        Object.FindObjectsOfType<ObjectController>().First(o => o.name == "Can").transform.position = Character.transform.position + new Vector3(0, 0.5f, 0);
        Do("wait 0.1");
        // A hit on the balloon costs 0.05 of air over the capacity: 0.05 / 0.55 leaves about
        // 0.909, against 0.9 at capacity 0.5 in RunTests.
        Assert.Equal(1 - 0.05f / 0.55f, Character.airSupply, 3);
    }

    [Fact]
    public void ReachingTheLevelHeightRaisesTheLevelOnceAndRevealsUpToLevelFive()
    {
        GameManager gm = Menu();
        // The next-height label shows GetHeight of the current level, so the checks below imply
        // 500 for level 5 and 600 for level 6.
        Assert.Equal(new[] { 50, 100, 200, 300 }, Enumerable.Range(0, 4).Select(gm.GetHeight));
        PlayerPrefs.SetInt("CurrentLevel", 5);
        // The level is written after the first launch, so a quit and a fresh Menu are needed for
        // the game to start at level 5.
        Do("quit");
        gm = Menu();
        Func<int> debris = () => Object.FindObjectsOfType<ObjectController>().Count(o => o.GetComponent<DistanceDestroyer>() != null);
        int firstBand = debris();
        Do("click Play", "wait 2.5");
        // 500 reaches level 5's height and raises the level once, to 6; it is short of level 6's
        // 600, so the level stops there.
        Character.transform.position = new Vector3(0, 500, 0);
        Do("wait 0.1");
        Assert.Equal("LVL.6", gm.lblLevel.text);
        Assert.Equal("600", gm.lblNextLevelHeight.text);
        // Progress is height over the next height: 500 / 600 ≈ 0.83.
        Assert.Equal(500f / 600, gm.levelProgress.fill.fillAmount, 2);

        Character.transform.position = new Vector3(0, 600, 0);
        Do("wait 0.1");
        Assert.Equal("LVL.7", gm.lblLevel.text);
        WaitFor(() => Phone.Find("Cancel") != null);
        // Refusing the continue offer and taking the payout leads back to the menu.
        Do("click Cancel", "click Take", "wait 3");
        Assert.Equal(GameManager.States.MainMenu, gm.currentState);
        Assert.True(gm.newBalloonimalMenu.activeSelf);
        // The menu's debris count after levelling to 7 equals the count laid out at level 5.
        Assert.Equal(firstBand, debris());

        Do("click CloseNew", "click Play", "wait 2.5");
        Character.transform.position = new Vector3(0, 700, 0);
        WaitFor(() => Phone.Find("Cancel") != null);
        Do("click Cancel", "click Take", "wait 3");
        Assert.Equal("LVL.8", gm.lblLevel.text);
        // Going from level 7 to 8 opens no new-balloonimal panel, although the run from 5 to 7
        // did.
        Assert.False(gm.newBalloonimalMenu.activeSelf);
    }

    [Fact]
    public void ShortAbsencesFoldBackAndLeavingKeepsWhatIsOwed()
    {
        PlayerPrefs.SetInt("OfflineEarnings", 7);
        // Three seconds away opens no offline panel, and the 7 already owed stays saved.
        StampMinutesAgo(0.05);
        GameManager gm = Menu();
        Assert.False(gm.offlineEarningsMenu.activeSelf);
        Assert.Equal(7, PlayerPrefs.GetInt("OfflineEarnings"));

        StampMinutesAgo(60);
        Do("resume");
        // One hour at level 0 earns 50, added to the 7 owed: 57.
        Assert.Equal("57$", gm.lblOfflineEarnings.text);
        Do("pause");
        // Pausing saves the 57 still owed without paying it.
        Assert.Equal(57, PlayerPrefs.GetInt("OfflineEarnings"));
        Do("resume", "quit");
        // Resuming right after the pause adds nothing, and quitting keeps 57 owed.
        Assert.Equal(57, PlayerPrefs.GetInt("OfflineEarnings"));

        StampMinutesAgo(60);
        gm = Menu();
        Do("click DoubleOffline", "wait 3");
        Assert.Contains("ad: rewarded video watched", Printed);
        // Another hour adds 50, making 107, and the rewarded video doubles the payment to 214.
        Assert.Equal(2 * 107, gm.balance);
    }

    [Fact]
    public void LowDeathsGoStraightToThePayoutAndTheCountdownRefuses()
    {
        GameManager gm = Menu();
        // Runs with no input end low and go straight to the payout panel with no continue offer.
        for (int run = 0; run < 3; run++)
        {
            // Before each of the three runs, no plain video ad has played yet.
            Assert.DoesNotContain("ad: video watched", Printed);
            Do("click Play", "wait 2.5");
            WaitFor(() => gm.takeScoresPanel.activeSelf);
            Do("click Take", "wait 3");
        }
        Assert.DoesNotContain("log: GameOver", Printed);
        // A non-rewarded video ad has played by the end of the third payout.
        Assert.Contains("ad: video watched", Printed);

        Fly();
        gm = GameManager.instance;
        WaitFor(() => Phone.Find("Continue") != null);
        Do("wait 1.5");
        // The countdown shows 4 after 1.5 seconds; 4 seconds later the offer is gone and the
        // payout panel is open.
        Assert.Equal("4", Object.FindObjectOfType<GameOverController>().digitField.text);
        Do("wait 4");
        Assert.Null(Phone.Find("Continue"));
        Assert.True(gm.takeScoresPanel.activeSelf);
    }

    [Fact]
    public void PayoutDoublesByAdIgnoresASecondTapAndSkipsAnEmptyPanel()
    {
        GameManager gm = FlyAndRefuse();
        int earned = 10 * (int)gm.currentScore;
        // Tapping Take after X2 still leaves exactly twice the earnings.
        Do("click X2", "click Take", "wait 3");
        Assert.Equal(2 * earned, gm.balance);

        Do("click Play", "wait 2.5", "press 540 1500", "wait 3");
        // This run scores 0; a zero payout skips the panel, returns to the menu and leaves the
        // balance untouched.
        Assert.Equal(0, gm.currentScore);
        WaitFor(() => gm.currentState == GameManager.States.MainMenu);
        Assert.False(gm.takeScoresPanel.activeSelf);
        Assert.Equal(2 * earned, gm.balance);
    }

    [Fact]
    public void HitsKnockTheFanOutForASecondInKnockOutMode()
    {
        GameManager gm = Menu();
        gm.detention = GameManager.Detention.KnockOut;
        Do("click Play", "wait 2.5");
        Transform girl = Object.FindObjectOfType<BCharacterController>().transform;
        Object.FindObjectsOfType<ObjectController>().First(o => o.name == "Can").transform.position = girl.position + new Vector3(0, -0.3f, 0);
        Do("wait 0.1");
        Assert.True(Fan.disabled);
        // In this mode a hit costs no energy, unlike the drop from 5 to 4.75 in RunTests without
        // it, but the fan stays disabled for about a second.
        Assert.Equal(5, Fan.energy);
        Do("wait 1");
        Assert.False(Fan.disabled);
    }

    [Fact]
    public void ScoreBalloonimalsFollowTheRecordAndSavedStatusIsInverted()
    {
        PlayerPrefs.SetInt("record", 100);
        // Saved flags are inverted: 0 here loads the giraffe as acquired.
        PlayerPrefs.SetInt("giraffe_acquired", 0);
        PlayerPrefs.SetInt("giraffe_payed", 2);
        PlayerPrefs.SetString("balloonimal", "giraffe");
        GameManager gm = Menu();
        // The second balloonimal counts as acquired from the record 100 alone, with no acquired
        // flag saved for it.
        Assert.True(gm.balloonimals[1].acquired);
        Assert.Equal("giraffe", gm.currentBalloonimal.id);
        Assert.True(gm.currentBalloonimal.acquired);
        Assert.Equal(2, gm.currentBalloonimal.payed);
        Assert.False(gm.balloonimals[3].acquired);

        Do("quit");
        // On quit the flags are written inverted too: 0 for cat, saved as acquired, and 1 for
        // unicorn, saved as not acquired.
        Assert.Equal(0, PlayerPrefs.GetInt("cat_acquired"));
        Assert.Equal(1, PlayerPrefs.GetInt("unicorn_acquired"));
        PlayerPrefs.SetString("balloonimal", "dragon");
        // A saved choice of dragon loads as dog.
        Assert.Equal("dog", Menu().currentBalloonimal.id);
    }
}
