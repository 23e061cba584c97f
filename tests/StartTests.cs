/*
 * Tests the game's start flow by feeding command strings to Do, then checking the active scene,
 * printed output, saved preferences and object state. Each test builds a Phone. Building a fresh
 * Phone after "quit" is how the tests check what carries over a restart.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

public class StartTests : GameTest
{
    /// <summary>
    /// Reads the active scene name each time it is used, so an assert sees the scene left by the Do
    /// call before it.
    /// </summary>
    static string Scene { get { return SceneManager.GetActiveScene().name; } }

    [Fact]
    public void PolicyGateLetsTheIntroInOnceAgreedAndIsSkippedLater()
    {
        phone = new Phone();
        Do("show", "click ReadPolicy", "wait 1");
        Assert.Contains("PolicyText: ", Printed);
        Assert.Contains("open: http://policy.example/privacypolicy", Printed);
        Assert.Equal("Policy", Scene);

        Do("click Agree", "wait 0.1");
        Assert.Equal("Intro", Scene);
        Assert.Equal(1, PlayerPrefs.GetInt("PolicyAgree"));

        Do("quit");
        // The second Phone opens straight in Intro, because the saved agreement skips the policy
        // scene.
        phone = new Phone();
        Assert.Equal("Intro", Scene);
    }

    [Fact]
    public void IntroBalloonRisesAndPopsOnlyWhenTapped()
    {
        // Saving the agreement before building the Phone makes the test start in Intro.
        PlayerPrefs.SetInt("PolicyAgree", 1);
        PlayerPrefs.Save();
        phone = new Phone();
        IntroCharAnimator balloon = Object.FindObjectOfType<IntroCharAnimator>();
        SpriteRenderer look = balloon.GetComponent<SpriteRenderer>();
        Sprite[] frames = balloon.GetComponent<FrameSelector>().frameSet.frames;
        HashSet<Sprite> shown = new HashSet<Sprite>();
        // Sixty samples 0.05 s apart cover about 3 seconds, during which only frames 0 to 3 should
        // appear.
        for (int i = 0; i < 60; i++)
        {
            Do("wait 0.05");
            shown.Add(look.sprite);
        }
        Assert.Equal(new HashSet<Sprite>(new[] { frames[0], frames[1], frames[2], frames[3] }), shown);
        Assert.True(balloon.transform.position.y >= 1);

        // A tap at x 100 misses the balloon, so no pop is printed. The tap at x 540, at the same
        // height, hits it.
        Do("wait 2.4", "tap 100 1152", "wait 0.1");
        Assert.DoesNotContain("sound: pop", Printed);

        Do("tap 540 1152", "wait 1");
        Assert.Contains("sound: pop", Printed);
        Assert.False(balloon.jointTobreak.enabled);
        Assert.All(balloon.GetComponentsInChildren<JointMotor>(), m => Assert.False(m.enabled));
        Assert.Equal(frames[7], look.sprite);
        Transform girl = balloon.jointTobreak.connectedBody.transform;
        Assert.True(girl.position.y > -9);
        Assert.Equal("Intro", Scene);

        // The scene stays Intro until this further wait has passed.
        Do("wait 1.5");
        Assert.Equal("MainScene", Scene);
    }

    [Fact]
    public void ProgressSurvivesAQuit()
    {
        PlayerPrefs.SetInt("Balance", 1000);
        GameManager gm = Menu();
        Do("click UpgradeFanEnergy", "click Shop", "click Next", "click Next");
        Do("click Action", "click Action", "click Action", "click Action", "quit");

        phone = new Phone();
        Assert.Equal("Intro", Scene);
        Do("click Skip", "wait 1");
        // Read again because the earlier gm belongs to the Phone from before the quit.
        gm = GameManager.instance;
        Assert.Equal(700, gm.balance);
        Assert.Equal(1, UpgradeManager.Instance().fanEnergyLevel);
        Assert.Equal("giraffe", gm.currentBalloonimal.id);
        Assert.True(gm.currentBalloonimal.acquired);
        Assert.Equal(3, gm.currentBalloonimal.payed);
        Assert.Null(Phone.Find("CloseTutorial"));
    }
}
