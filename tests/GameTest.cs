using System;
using System.IO;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test gets its own PlayerPrefs folder and reads what the phone printed.
/// </summary>
public abstract class GameTest : IDisposable
{
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;
    readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
    protected Phone phone;

    protected GameTest()
    {
        Environment.SetEnvironmentVariable(Application.dataPathVariable, dataPath);
        Console.SetOut(output);
        Host.Reset();
    }

    public void Dispose()
    {
        Console.SetOut(console);
        if (Directory.Exists(dataPath))
        {
            Directory.Delete(dataPath, true);
        }
    }

    protected static FanController Fan { get { return Object.FindObjectOfType<FanController>(); } }

    protected static MainCharacterController Character { get { return Object.FindObjectOfType<MainCharacterController>(); } }

    protected string Printed { get { return output.ToString(); } }

    /// <summary>
    /// What a `show` prints now.
    /// </summary>
    protected string Show()
    {
        int start = Printed.Length;
        Do("show");
        return Printed.Substring(start);
    }

    protected void Do(params string[] commands)
    {
        foreach (string command in commands)
        {
            phone.Command(command);
        }
    }

    /// <summary>
    /// Starts the phone on the main menu, the policy agreed and the intro skipped.
    /// </summary>
    protected GameManager Menu()
    {
        PlayerPrefs.SetInt("PolicyAgree", 1);
        PlayerPrefs.Save();
        phone = new Phone();
        Do("click Skip", "wait 0.1");
        return GameManager.instance;
    }

    /// <summary>
    /// From the menu: Play, the cut scene, then a finger under the balloon until the fan runs dry.
    /// </summary>
    protected GameManager Fly()
    {
        GameManager gm = Menu();
        Do("click Play", "wait 2.5", "press 540 700", "wait 0.5", "move 540 960", "wait 4.5", "release");
        return gm;
    }

    /// <summary>
    /// A flight, its fall, and Cancel on the continue screen: the payout panel opens.
    /// </summary>
    protected GameManager FlyAndRefuse()
    {
        GameManager gm = Fly();
        WaitFor(() => Phone.Find("Cancel") != null);
        Do("click Cancel");
        return gm;
    }

    /// <summary>
    /// The game last stamped its time that many minutes ago.
    /// </summary>
    protected static void StampMinutesAgo(double minutes)
    {
        PlayerPrefs.SetString("OfflineTimeStamp", DateTime.UtcNow.AddMinutes(-minutes).Ticks.ToString());
    }

    protected void WaitFor(Func<bool> done)
    {
        for (int i = 0; i < 600 && !done(); i++)
        {
            Do("wait 0.05");
        }
        Assert.True(done());
    }

    /// <summary>
    /// Quits and starts the phone again on the same PlayerPrefs folder.
    /// </summary>
    protected GameManager Relaunch()
    {
        Do("quit");
        return Menu();
    }
}
