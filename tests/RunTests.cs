/*
 * Follows a run from the Play tap: the cut scene, a finger holding the fan under the balloon, and
 * hits on the girl and the balloon. It then covers the one continue after death, the coin payout
 * and record, the newly revealed balloonimal and offline pay. Time moves only through wait
 * commands, so each assertion follows a wait long enough for the step it checks.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class RunTests : GameTest
{
    [Fact]
    public void PlayRunsTheCutSceneThenStartsTheRun()
    {
        GameManager gm = Menu();
        Do("click Play", "wait 0.9");
        // At 0.9 seconds the cut scene is still running: menu buttons are disabled and the shop
        // button is moving toward y 0, which it reaches by the next check.
        Assert.False(gm.btnShop.GetComponent<Button>().interactable);
        Assert.False(gm.btnTutor.GetComponent<Button>().interactable);
        Assert.True(gm.btnShop.anchoredPosition.y < 100);
        Assert.Equal(GameManager.States.StartScene, gm.currentState);
        Assert.Contains("sound: pump up", Printed);
        Assert.Contains("sound: pump down", Printed);
        SpriteRenderer[] cutScene = Object.FindObjectOfType<StartSceneController>().GetComponentsInChildren<SpriteRenderer>();
        // The cut scene shows frame 1 of the chosen balloonimal's frameset.
        Assert.Equal(gm.currentBalloonimal.frameset.frames[1], cutScene[0].sprite);
        Assert.True(cutScene[1].enabled);

        Do("wait 1");
        Assert.False(cutScene[1].enabled);
        Assert.Equal(0, gm.btnShop.anchoredPosition.y);
        Assert.Contains("log: GoPlay", Printed);
        Assert.Equal(GameManager.States.Play, gm.currentState);
        // Time runs only once the run starts; the menu keeps timeScale at 0.
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(5, Fan.energy);
        Assert.Equal(1, Character.airSupply);
        // The run starts with the character already rising faster than 2 units per second.
        Assert.True(Character.GetComponent<Rigidbody2D>().velocity.y > 2);
    }

    [Fact]
    public void FanLiftsTheBalloonToTheNextLevel()
    {
        GameManager gm = Menu();
        Do("click Play", "wait 2.5", "press 540 700", "wait 0.5");
        // ScreenToWorldPoint at depth 10 gives the finger's world point, and the fan's height
        // matches it to one decimal.
        Vector3 finger = Camera.main.ScreenToWorldPoint(new Vector3(540, 700, 10));
        Assert.Equal(finger.y, Fan.transform.position.y, 1);
        Assert.True(Fan.energy < 5);
        // The energy bar fills as energy over the 5 of a fresh fan.
        Assert.Equal(Fan.energy / 5, Object.FindObjectOfType<FanEnergy>().slider.fill.fillAmount, 2);

        Do("move 540 960", "wait 4.5");
        Assert.True(Fan.energy <= 0);
        // A score of 50 reaches level 0's height, so the saved level and the labels move to level
        // 1, whose height is 100.
        Assert.True(gm.currentScore >= 50);
        Assert.Equal(1, PlayerPrefs.GetInt("CurrentLevel"));
        Assert.Equal("LVL.1", gm.lblLevel.text);
        Assert.Equal("100", gm.lblNextLevelHeight.text);
        // Level content is already built more than 5 units above the current height.
        Assert.Contains(Object.FindObjectsOfType<LevelController>(), l => l.topEdge.position.y > gm.currentScore + 5);
        float below = gm.transform.position.y - gm.destroyDistance - 1;
        // Nothing with a DistanceDestroyer is left more than destroyDistance + 1 below the
        // GameManager's position.
        Assert.DoesNotContain(Object.FindObjectsOfType<DistanceDestroyer>(), d => d.transform.position.y < below);
        ObjectActivator activator = Object.FindObjectsOfType<ObjectActivator>().First(a => !a.objects[0].simStarted);
        // Moving an activator that has not yet fired onto the GameManager's position starts its
        // first object at its initial velocity.
        activator.transform.position = gm.transform.position;
        Do("wait 0.1");
        Assert.Equal(activator.objects[0].initialLinearVelocity, activator.objects[0].GetComponent<Rigidbody2D>().velocity);

        Do("release");
        // After release, the balloon falls until it is at least 2 below the camera.
        WaitFor(() => Character.transform.position.y < Camera.main.transform.position.y - 2);
        float score = gm.currentScore;
        Do("wait 1");
        // The camera stops within about 2 of the best height, and the score keeps that best value
        // through the fall.
        Assert.True(Camera.main.transform.position.y >= score - 2.01f);
        Assert.Equal(score, gm.currentScore);
    }

    [Fact]
    public void EnemyHitsDrainEnergyAndAir()
    {
        GameManager gm = Menu();
        Do("click Play", "wait 2.5");
        Transform girl = Object.FindObjectOfType<BCharacterController>().transform;
        GameObject can = Object.FindObjectsOfType<ObjectController>().First(o => o.name == "Can").gameObject;
        // 0.3 below the girl hits her, not the balloon.
        can.transform.position = girl.position + new Vector3(0, -0.3f, 0);
        Do("wait 0.1");
        Assert.Contains("sound: hit", Printed);
        // A hit on the girl costs 0.25 of the fan's 5 energy and leaves the air untouched.
        Assert.Equal(4.75f, Fan.energy, 3);
        Assert.Equal(gm.girlFaceHited, gm.girlFaceSR.sprite);
        Assert.True(gm.fanEnergyImage.color.r < 1);
        Assert.Equal(1, Character.airSupply);

        Do("wait 0.2");
        // The hit face lasts less than 0.2 seconds.
        Assert.Equal(gm.girlFaceNormal, gm.girlFaceSR.sprite);
        // 0.5 above the balloon hits the balloon instead.
        can.transform.position = Character.transform.position + new Vector3(0, 0.5f, 0);
        Do("wait 0.2");
        Assert.Contains("sound: fart", Printed);
        // 0.05 of air over capacity 0.5 takes 0.1, leaving 0.9.
        Assert.Equal(0.9f, Character.airSupply, 3);
        Assert.Equal(0.95f, Character.baloon.localScale.x, 3);
        Assert.Equal(-0.15f, Character.floating, 3);
        // The collider radius shrinks with the balloon: 0.2186662 times the 0.95 scale.
        Assert.Equal(0.2186662f * 0.95f, Character.GetComponent<CircleCollider2D>().radius, 4);
    }

    [Fact]
    public void DeathOffersOneContinueByAdThatResumesTheRun()
    {
        GameManager gm = Fly();
        MainCharacterController character = Character;
        WaitFor(() => gm.currentState == GameManager.States.Death);
        Rigidbody2D body = Object.FindObjectOfType<DeathController>().GetComponent<Rigidbody2D>();
        Do("wait 0.2");
        // The death body hangs without gravity at first and falls with gravity 4 by 0.5 seconds.
        Assert.Equal(0, body.gravityScale);
        Do("wait 0.3");
        Assert.Equal(4, body.gravityScale);

        Do("wait 1");
        // Time freezes while the continue offer shows.
        Assert.Equal(0, Time.timeScale);
        Assert.NotNull(Phone.Find("Continue"));
        float height = character.transform.position.y;

        Do("click Continue", "wait 0.1");
        Assert.Contains("ad: rewarded video watched", Printed);
        Assert.Equal(GameManager.States.Play, gm.currentState);
        Assert.Equal(1, Time.timeScale);
        // Precision 0 compares rounded values: the character resumes where it died, and the camera
        // is brought to it.
        Assert.Equal(height, character.transform.position.y, 0);
        Assert.Equal(height, Camera.main.transform.position.y, 0);
        Assert.True(character.GetComponent<Rigidbody2D>().simulated);
        // All self-destroying debris now sits more than 4 units above the resume height.
        Assert.All(Object.FindObjectsOfType<ObjectController>().Where(o => o.GetComponent<DistanceDestroyer>() != null),
            o => Assert.True(o.transform.position.y > height + 4));

        // The next death goes straight to the payout, so a run gets one continue.
        WaitFor(() => gm.takeScoresPanel.activeSelf);
        Assert.Null(Phone.Find("Continue"));
    }

    [Fact]
    public void PayoutPaysTenCoinsAWholeHeightAndKeepsTheRecord()
    {
        GameManager gm = FlyAndRefuse();
        // Ten coins per whole unit of height: a score of 57.8 pays 570.
        int earned = 10 * (int)gm.currentScore;
        Assert.Equal(earned.ToString(), gm.earnedScores.text);

        Do("click Take", "wait 0.5");
        FlyingCoin[] coins = Object.FindObjectsOfType<FlyingCoin>();
        Assert.NotEmpty(coins);
        // Half a second after Take, every coin is within 0.5 of its target in x.
        Assert.All(coins, c => Assert.True(Mathf.Abs(c.transform.position.x - c.target.position.x) < 0.5f));
        Do("wait 2.5");
        Assert.Equal(earned, gm.balance);
        Assert.False(gm.takeScoresPanel.activeSelf);
        Assert.Equal(GameManager.States.MainMenu, gm.currentState);
        // The record is the whole height, earned / 10, both in memory and in PlayerPrefs.
        Assert.Equal(earned / 10, gm.currentRecord);
        Assert.Equal(earned / 10, PlayerPrefs.GetInt("record"));
    }

    [Fact]
    public void ReachedLevelRevealsTheNewestBalloonimalBackOnTheMenu()
    {
        GameManager gm = FlyAndRefuse();
        Do("click Take", "wait 3");
        // This flight reached level 1, and back on the menu the cat is shown as new.
        Assert.Contains("picture NewBalloonimalImage: cat 0", Show());

        Do("click SelectNew");
        Assert.Equal("cat", gm.currentBalloonimal.id);
        Assert.Contains("picture Ball: cat 0", Show());
        Assert.False(gm.newBalloonimalMenu.activeSelf);
    }

    [Fact]
    public void OfflineTimeIsPaidAtTheHourlyRate()
    {
        PlayerPrefs.SetInt("OfflineEarningsLevel", 1);
        StampMinutesAgo(30);
        GameManager gm = Menu();
        Assert.True(gm.offlineEarningsMenu.activeSelf);
        // Level 1 pays 100 an hour, so 30 minutes gives 50.
        Assert.Equal("50$", gm.lblOfflineEarnings.text);

        Do("click TakeOffline", "wait 3");
        Assert.Equal(50, gm.balance);
        Assert.False(gm.offlineEarningsMenu.activeSelf);
    }
}
