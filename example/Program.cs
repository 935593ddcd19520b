using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host's part that Unity plays in the real game: registers the five scenes in build order,
/// runs the frames and feeds in a user's commands, one a line.
/// </summary>
public static class Host
{
    private static bool registered;

    public static void Register()
    {
        if (registered)
        {
            return;
        }
        registered = true;
        Engine.AddScene("StartMenu", MenuScenes.StartMenu);
        Engine.AddScene("ItemShop", ShopScene.Build);
        Engine.AddScene("TestScene", RunScene.Build);
        Engine.AddScene("HowToPlay", MenuScenes.HowToPlay);
        Engine.AddScene("About", MenuScenes.About);
    }

    public static void Main()
    {
        Register();
        SceneManager.LoadScene("StartMenu");
        Engine.Frame();
        string line;
        while (!Engine.Quitted && (line = Console.ReadLine()) != null)
        {
            try
            {
                if (!Execute(line))
                {
                    break;
                }
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
            {
                Console.WriteLine("Can't read \"" + line + "\": " + e.Message);
            }
        }
    }

    // Runs one command; false once the user quits.
    public static bool Execute(string line)
    {
        string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return true;
        }
        string rest = line.Trim().Length > words[0].Length ? line.Trim().Substring(words[0].Length + 1) : "";
        switch (words[0])
        {
            case "quit":
                return false;
            case "wait":
                Engine.Frames(Count(words, 1));
                break;
            case "key":
                KeyCode key = Enum.Parse<KeyCode>(words[1], true);
                Input.SetKey(key, true);
                Engine.Frames(Count(words, 2));
                Input.SetKey(key, false);
                break;
            case "click":
                Button button = Active<Button>(rest);
                button?.onClick.Invoke();
                Engine.Frame();
                break;
            case "slide":
                Slider slider = Active<Slider>(words[1]);
                if (slider != null)
                {
                    slider.value = float.Parse(words[2], CultureInfo.InvariantCulture);
                }
                Engine.Frame();
                break;
            case "type":
                TMP_InputField field = Active<TMP_InputField>(words[1]);
                if (field != null)
                {
                    field.text = words.Length > 2 ? words[2] : "";
                }
                break;
            case "show":
                Show();
                break;
            default:
                Console.WriteLine("Commands: key KEY [FRAMES], wait FRAMES, click NAME, slide NAME VALUE, type NAME TEXT, show, quit");
                break;
        }
        return true;
    }

    private static int Count(string[] words, int index)
    {
        return words.Length > index ? int.Parse(words[index]) : 1;
    }

    private static T Active<T>(string name) where T : Component
    {
        T found = UnityEngine.Object.FindObjectsOfType<T>().FirstOrDefault(c => c.name == name);
        if (found == null)
        {
            Console.WriteLine("No active " + typeof(T).Name + " named " + name);
        }
        return found;
    }

    public static void Show()
    {
        Console.WriteLine("Scene: " + SceneManager.GetActiveScene().name);
        foreach (Damageable player in UnityEngine.Object.FindObjectsOfType<Damageable>().Where(d => d.CompareTag("Player")))
        {
            Console.WriteLine("Player: position " + player.transform.position + ", health " + player.health);
            // What the generators brought within 60 units ahead, for a user who steers round it.
            foreach (Collider thing in UnityEngine.Object.FindObjectsOfType<Collider>().Where(c => c.name.EndsWith("(Clone)") && !c.CompareTag("Ground")))
            {
                float ahead = thing.transform.position.z - player.transform.position.z;
                if (ahead > -5f && ahead < 60f)
                {
                    Console.WriteLine(thing.tag + ": position " + thing.transform.position);
                }
            }
        }
        foreach (Button button in UnityEngine.Object.FindObjectsOfType<Button>())
        {
            Console.WriteLine("button " + button.name);
        }
        foreach (TMP_Text text in UnityEngine.Object.FindObjectsOfType<TMP_Text>())
        {
            Console.WriteLine("text " + text.name + ": " + text.text);
        }
        foreach (Slider slider in UnityEngine.Object.FindObjectsOfType<Slider>())
        {
            Console.WriteLine("slider " + slider.name + ": " + slider.value.ToString("0.00", CultureInfo.InvariantCulture));
        }
        foreach (TMP_InputField field in UnityEngine.Object.FindObjectsOfType<TMP_InputField>())
        {
            Console.WriteLine("input " + field.name + ": \"" + field.text + "\"");
        }
        foreach (Image heart in UnityEngine.Object.FindObjectsOfType<Image>().Where(i => i.name.StartsWith("heart")))
        {
            Console.WriteLine("heart " + heart.name + ": " + (heart.enabled ? "shown" : "hidden"));
        }
    }
}
