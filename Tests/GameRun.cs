/*
 * Wraps one game run for a test. The constructor swaps Console.Out for a StringWriter, registers
 * the game, resets the host, optionally clears PlayerPrefs, loads the requested scene and runs one
 * frame. Dispose resets the host and restores the console. Tests read logged lines from Output and
 * drive the run with command strings.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One run of the game, started as the Player starts it, its standard output captured; commands are the Player's.
/// </summary>
public sealed class GameRun : IDisposable
{
    private readonly StringWriter _output = new StringWriter();
    private readonly TextWriter _console;

    public GameRun(string scene_, bool keepPlayerPrefs_ = false)
    {
        _console = Console.Out;
        Console.SetOut(_output);
        Game.Register();
        Host.Reset();
        // keepPlayerPrefs_ lets a run read settings saved by an earlier run or written by the test
        // just before.
        if (!keepPlayerPrefs_)
        {
            PlayerPrefs.DeleteAll();
        }
        Host.LoadFirstScene(scene_);
        Host.Frame();
    }

    public string Output { get { return _output.ToString(); } }

    public void Run(params string[] commands_)
    {
        foreach (string command in commands_)
        {
            Commands.Execute(command);
        }
    }

    public GameObject Find(string path_)
    {
        return Commands.Find(path_);
    }

    public string Text(string path_)
    {
        return Find(path_).GetComponent<Text>().text;
    }

    public void Dispose()
    {
        Host.Reset();
        Console.SetOut(_console);
    }
}
