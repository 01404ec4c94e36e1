using System;
using System.Collections.Generic;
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
}
