using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// The phone: runs the frames, takes taps and button clicks, and prints what the screen shows.
/// </summary>
public class Phone
{
    public Phone()
    {
        Host.Reset();
        Scenes.Register();
        Host.LoadScene(0);
        Host.Frame();
    }

    /// <summary>
    /// Runs one command; false once the phone has quit.
    /// </summary>
    public bool Command(string line)
    {
        string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return true;
        }
        try
        {
            switch (words[0])
            {
                case "wait":
                    Wait(Number(words[1]));
                    break;
                case "press":
                    Input.Press(Number(words[1]), Number(words[2]));
                    break;
                case "move":
                    Input.Move(Number(words[1]), Number(words[2]));
                    break;
                case "release":
                    Input.Release();
                    break;
                case "tap":
                    Input.Press(Number(words[1]), Number(words[2]));
                    Host.Frame();
                    Input.Release();
                    break;
                case "click":
                    Click(words[1]);
                    break;
                case "show":
                    Show();
                    break;
                case "pause":
                    Host.Broadcast("OnApplicationPause", true);
                    Host.Broadcast("OnApplicationFocus", false);
                    break;
                case "resume":
                    Host.Broadcast("OnApplicationFocus", true);
                    Host.Broadcast("OnApplicationPause", false);
                    break;
                case "quit":
                    Host.Broadcast("OnApplicationQuit");
                    PlayerPrefs.Save();
                    return false;
                default:
                    Console.WriteLine("unknown command: " + words[0]);
                    break;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException)
        {
            Console.WriteLine("usage: wait S | press X Y | move X Y | release | tap X Y | click NAME | show | pause | resume | quit");
        }
        return true;
    }

    static float Number(string word)
    {
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    public void Wait(float seconds)
    {
        for (int i = 0; i < Mathf.Max(1, (int)Math.Round(seconds / Host.frameTime)); i++)
        {
            Host.Frame();
        }
    }

    /// <summary>
    /// The active button on the object of that name, or null.
    /// </summary>
    public static Button Find(string name)
    {
        return Array.Find(Object.FindObjectsOfType<Button>(), b => b.name == name);
    }

    public static void Down(Button button)
    {
        foreach (IPointerDownHandler handler in button.gameObject.GetComponents<IPointerDownHandler>())
        {
            handler.OnPointerDown(new PointerEventData());
        }
    }

    public static void Up(Button button)
    {
        foreach (IPointerUpHandler handler in button.gameObject.GetComponents<IPointerUpHandler>())
        {
            handler.OnPointerUp(new PointerEventData());
        }
    }

    /// <summary>
    /// A tap on the button, in the next frame: pointer down and up, then its click if it is still
    /// active and interactable; one more frame lets the screen answer.
    /// </summary>
    public void Click(string name)
    {
        Host.Frame(() => Tap(name));
        Host.Frame();
    }

    static void Tap(string name)
    {
        Button button = Find(name);
        if (button == null)
        {
            Console.WriteLine("no button " + name + " here");
            return;
        }
        Down(button);
        Up(button);
        if (button.gameObject.activeInHierarchy && button.enabled && button.interactable)
        {
            try
            {
                button.onClick.Invoke();
            }
            catch (Exception e)
            {
                Console.WriteLine("exception: " + e);
            }
        }
        else
        {
            Console.WriteLine("button " + name + " is inert");
        }
    }

    public void Show()
    {
        Console.WriteLine("scene: " + SceneManager.GetActiveScene().name);
        foreach (Text text in Object.FindObjectsOfType<Text>())
        {
            Console.WriteLine(text.name + ": " + text.text);
        }
        foreach (ProgressBar bar in Object.FindObjectsOfType<ProgressBar>())
        {
            Console.WriteLine(bar.name + ": " + (bar.fill.fillAmount * 100).ToString("F0", CultureInfo.InvariantCulture) + "%");
        }
        foreach (Button button in Object.FindObjectsOfType<Button>())
        {
            Console.WriteLine("button " + button.name + (button.interactable ? "" : " (inert)"));
        }
        foreach (Image image in Object.FindObjectsOfType<Image>())
        {
            Picture(image.name, image.sprite);
        }
        foreach (SpriteRenderer renderer in Object.FindObjectsOfType<SpriteRenderer>())
        {
            Picture(renderer.name, renderer.sprite);
        }
        MainCharacterController character = Object.FindObjectOfType<MainCharacterController>();
        if (character != null)
        {
            Console.WriteLine("character height: " + Height(character.transform));
        }
        IntroCharAnimator balloon = Object.FindObjectOfType<IntroCharAnimator>();
        if (balloon != null)
        {
            Console.WriteLine("balloon height: " + Height(balloon.transform));
        }
        if (Camera.main != null)
        {
            Console.WriteLine("camera height: " + Height(Camera.main.transform));
        }
        if (GameManager.instance != null)
        {
            Console.WriteLine("balance: " + GameManager.instance.balance);
        }
    }

    static void Picture(string name, Sprite sprite)
    {
        if (sprite != null)
        {
            Console.WriteLine("picture " + name + ": " + sprite.name);
        }
    }

    static string Height(Transform t)
    {
        return t.position.y.ToString("F2", CultureInfo.InvariantCulture);
    }
}
