using System;
using UnityEngine;

/// <summary>
/// The Player
/// <para> Description: Does the host's part: registers the scenes and prefabs, loads the first scene, then runs one command a line </para>
/// </summary>
public static class Program
{
    public static int Main(string[] args_)
    {
        Game.Register();
        string scene = args_.Length > 0 ? args_[0] : ConfigManager.SCENE_SPLASH;
        if (!Host.LoadFirstScene(scene))
        {
            return 1;
        }
        Host.Frame();

        bool echo = Console.IsInputRedirected;
        string line;
        while (!Host.HasQuit && (line = Console.ReadLine()) != null)
        {
            if (echo)
            {
                Console.Out.WriteLine("> " + line);
            }
            if (!Commands.Execute(line))
            {
                break;
            }
        }
        return 0;
    }
}
