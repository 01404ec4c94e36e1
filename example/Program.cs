using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Starts the game: registers the scenes, loads "LoadingScene", then runs the typed commands from
/// standard input or from the file named as the argument.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        Scenes.Register();
        Engine.LoadScene("LoadingScene");
        using (TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In)
        {
            Runner.Run(input);
        }
        return 0;
    }
}
