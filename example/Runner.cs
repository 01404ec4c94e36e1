/*
 * Drives the game from a text script. Run reads lines until the input ends or Engine.quit is set,
 * and hands each line to Command, which drops anything after '#', splits on spaces and tabs, and
 * dispatches on the first word. Timed commands advance the engine by seconds; key commands press,
 * run, release and then step once more. Screen turns the scene's components into a text listing
 * for the show command.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs the typed commands: wait, click, key, hold, touch, pause and show.
/// </summary>
public static class Runner
{
    public static void Run(TextReader input)
    {
        string line;
        // Quit is checked before each read, so no further lines are read once the engine quits.
        while (!Engine.quit && (line = input.ReadLine()) != null)
        {
            Command(line);
        }
    }

    public static void Command(string line)
    {
        // '#' starts a comment anywhere on the line, so a button name cannot contain it.
        int hash = line.IndexOf('#');
        if (hash >= 0) line = line.Substring(0, hash);
        string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        string arg = words.Length > 1 ? words[1] : "";
        switch (words[0])
        {
            case "wait":
                Engine.Run(Seconds(arg));
                break;
            case "click":
                // Rejoining with single spaces lets names with spaces be clicked; runs of spaces
                // or tabs collapse to one.
                Click(string.Join(" ", words.Skip(1)));
                break;
            case "key":
                Hold(arg, Engine.FrameTime);
                break;
            case "hold":
                // A missing duration becomes "0", which Hold raises to one frame.
                Hold(arg, Seconds(words.Length > 2 ? words[2] : "0"));
                break;
            case "touch":
                Hold("mouse0", Seconds(arg));
                break;
            case "pause":
                Engine.ApplicationPause();
                break;
            case "show":
                Engine.Print(Screen());
                break;
            default:
                Engine.Print("unknown command: " + line.Trim());
                break;
        }
    }

    static float Seconds(string text)
    {
        // InvariantCulture makes "0.5" parse the same in every locale, and an empty arg makes
        // float.Parse throw, which Run does not catch.
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    static void Hold(string key, float seconds)
    {
        Input.SetKey(key, true);
        // Math.Max keeps the key down for at least one frame; for example, hold x 0 runs exactly
        // FrameTime.
        Engine.Run(Math.Max(seconds, Engine.FrameTime));
        Input.SetKey(key, false);
        // The extra step lets a frame observe the key as released.
        Engine.Step();
    }

    /// <summary>Presses the named button if it is active and interactable.</summary>
    static void Click(string name)
    {
        // A button that matches the name but is not interactable is reported as missing.
        Button button = Engine.Components<Button>().FirstOrDefault(b => b.name == name && b.interactable);
        if (button == null) Engine.Print("no button: " + name);
        else button.onClick.Invoke();
    }

    static string F(float v)
    {
        // "0.##" prints at most two decimals, e.g. 1.456 becomes "1.46" and 2 becomes "2".
        return v.ToString("0.##", CultureInfo.InvariantCulture);
    }

    /// <summary>The screen as text: the scene, the active widgets, and the tagged world objects.</summary>
    public static string Screen()
    {
        var s = new StringBuilder("screen of " + Application.loadedLevelName);
        foreach (Component c in Engine.Components<Component>())
        {
            // A disabled Text matches none of the later branches, so it prints nothing; Transforms
            // are listed only when tagged, and MainCamera is left out.
            if (c is Text text && text.enabled) s.Append("\n  text " + c.name + ": " + text.text);
            else if (c is Slider slider) s.Append("\n  slider " + c.name + ": " + F(slider.value));
            else if (c is Image image) s.Append("\n  image " + c.name + ": " + F(image.fillAmount));
            else if (c is Button button) s.Append("\n  button " + c.name + (button.interactable ? "" : " (disabled)"));
            else if (c is Transform && c.tag != "Untagged" && c.tag != "MainCamera")
            {
                Vector3 p = c.transform.position;
                s.Append("\n  " + c.tag + " " + c.name + " at (" + F(p.x) + ", " + F(p.y) + ")" + Animation(c.gameObject));
            }
        }
        return s.ToString();
    }

    static string Animation(GameObject go)
    {
        Animator anim = go.GetComponent<Animator>();
        // The Animator's state wins; otherwise the highest Spine track from 3 down to 0 with a
        // current entry names the animation.
        if (anim != null && anim.currentState != null) return " " + anim.currentState;
        var skeleton = go.GetComponent<Spine.Unity.SkeletonAnimation>();
        if (skeleton == null) return "";
        for (int track = 3; track >= 0; track--)
        {
            Spine.TrackEntry entry = skeleton.state.GetCurrent(track);
            if (entry != null) return " " + entry.animationName;
        }
        return "";
    }
}
