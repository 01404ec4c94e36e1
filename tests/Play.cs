using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the program as Program.Main does, on a fresh prefs file and fresh script state, and
/// drives it with the example's command runner.
/// </summary>
public static class Play
{
    public static readonly List<string> Lines = new List<string>();
    static Dictionary<FieldInfo, object> initial;
    static readonly string[] standIns = { "GoogleAdsControl", "GoogleAnalyticsV3", "IAPController", "iTween" };

    public static void Start(string prefs = "")
    {
        if (initial == null)
        {
            Scenes.Register();
            initial = typeof(GameController).Assembly.GetTypes()
                .Where(t => t.Namespace == null && !standIns.Contains(t.Name))
                .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                .Where(f => !f.IsLiteral && !f.IsInitOnly)
                .ToDictionary(f => f, f => f.GetValue(null));
        }
        foreach (var field in initial) field.Key.SetValue(null, field.Value);
        string file = Path.Combine(Path.GetTempPath(), "game-test-" + Environment.ProcessId + ".prefs");
        File.WriteAllText(file, prefs);
        PlayerPrefs.path = file;
        Time.timeScale = 1;
        Engine.quit = false;
        Lines.Clear();
        Engine.Output = Lines.Add;
        Engine.LoadScene("LoadingScene");
    }

    /// <summary>Runs the commands, one a line, and returns what they printed.</summary>
    public static List<string> Do(string commands)
    {
        int from = Lines.Count;
        foreach (string line in commands.Split('\n')) Runner.Command(line);
        return Lines.Skip(from).ToList();
    }

    /// <summary>From the loading scene to the main menu.</summary>
    public static void Menu(string prefs = "")
    {
        Start(prefs);
        Do("wait 3.1");
    }

    /// <summary>From the start to the gameplay scene with hero 0, 1 or 2 chosen (saved "selectChar").</summary>
    public static void Game(int hero, string prefs = "")
    {
        Menu("selectChar=" + hero + "\n" + prefs);
        Do("click ButtonPlay\nwait 2.1");
        Assert.Equal(Scenes.Gameplay, Application.loadedLevelName);
    }

    public static T Find<T>(string name = null) where T : Component
    {
        return Engine.Components<T>().FirstOrDefault(c => name == null || c.name == name);
    }

    public static string Text(string name)
    {
        return Find<Text>(name).text;
    }

    public static bool Active(string name)
    {
        return Engine.Components<Transform>().Any(t => t.name == name);
    }

    /// <summary>The spawner's prefabs, kept by Quiet once the spawner is off.</summary>
    public static GameObject[] Spawnable;
    public static EnemyManager Spawner;

    /// <summary>
    /// In the game: the enemy spawner off and its first spawn removed, so no enemy or barrier
    /// disturbs the job under test; tests place their own. Returns the hero.
    /// </summary>
    public static Transform Quiet(int hero)
    {
        Spawner = Find<EnemyManager>();
        Spawnable = Spawner.SpawnObjects;
        Spawner.gameObject.SetActive(false);
        foreach (GameObject p in Spawnable)
            foreach (Transform t in Engine.Components<Transform>().Where(t => t.name == p.name + "(Clone)").ToList())
                UnityEngine.Object.Destroy(t.gameObject);
        UnityEngine.Random.InitState(1);
        Do("wait 0.1");
        return Find<Transform>("Hero" + (hero + 1));
    }

    public static GameObject Put(GameObject prefab, float x, float y = -2.8f)
    {
        return (GameObject)UnityEngine.Object.Instantiate(prefab, new Vector3(x, y, 0), Quaternion.identity);
    }

    /// <summary>The transform gauge one step from empty; its own step empties it, then the button.</summary>
    public static void Transfigure()
    {
        Data.transFigure.transFigreImage.fillAmount = 0.0004f;
        Do("wait 0.05\nclick Transfigure\nwait 0.6");
        Assert.True(Data.isUpChao);
    }

    public static float Fill(string image) => Find<Image>(image).fillAmount;
    public static string Wait(double seconds) => "wait " + seconds.ToString(CultureInfo.InvariantCulture);
    public static string Frames(int n) => Wait(n / 60.0);
}
