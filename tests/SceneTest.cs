using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from empty saves and loads its scene through the example's builder.
/// </summary>
public abstract class SceneTest
{
    protected SceneTest()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(Path.GetTempPath(), "scene-tests", "PlayerPrefs.json"));
        Host.Register();
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
        foreach (KeyCode key in Enum.GetValues<KeyCode>())
        {
            Input.SetKey(key, false);
        }
        Time.timeScale = 1f;
        Time.fixedDeltaTime = 0.02f;
        Engine.Quitted = false;
        UnityEngine.Random.InitState(7);
    }

    protected static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Engine.Frame();
    }

    protected static void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            Host.Execute(command);
        }
    }

    protected static string Scene => SceneManager.GetActiveScene().name;

    protected static GameObject Find(string name) => GameObject.Find(name);

    protected static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

    // A label's text, shown or not; owner names the object that holds it where names repeat.
    protected static string Text(string name, string owner = null)
    {
        return UnityEngine.Object.FindObjectsOfType<TMPro.TMP_Text>(true).First(t => t.name == name && (owner == null || t.transform.parent.name == owner)).text;
    }
}
