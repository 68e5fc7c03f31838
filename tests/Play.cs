using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

// The stand-in engine is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test is a new player with a data folder of its own, playing the example's scenes with its commands.
/// </summary>
public abstract class Play : IDisposable
{
    protected readonly string folder = Path.Combine(Path.GetTempPath(), "cricket-tests", Guid.NewGuid().ToString());

    protected Play()
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", folder);
        Host.Reset();
        Scenes.Register();
    }

    public void Dispose()
    {
        Assert.DoesNotContain(Host.Logs, line => line.Contains("Exception"));
        Host.Reset();
    }

    protected static DataController Data => SingleTon<DataController>.Instance;

    protected static void Start()
    {
        Host.LoadScene(Const.MENUSCENE);
        Host.Frame();
    }

    /// <summary>
    /// Plays challenge number n (1-based) from the menu, the ones before it won; stops as its first ball is bowled.
    /// </summary>
    protected static void Challenge(int n, bool tutorial = false)
    {
        PlayerPrefs.SetInt(Const.TUTORIAL_SHOWN, tutorial ? 0 : 1);
        for (int i = 0; i < n - 1; i++)
        {
            Data.SetMatchSaveData(i, true, true, false, 3);
        }
        Start();
        Run("call ScreenController OnButtonClick 0", "click Challenge(Clone) " + n, "call ScreenController StartGame", "wait 2.1");
    }

    protected static void Endless()
    {
        PlayerPrefs.SetInt(Const.TUTORIAL_SHOWN, 1);
        Start();
        Run("call ScreenController OnButtonClick 2", "call ScreenController StartEndlessMode", "wait 2.1");
    }

    /// <summary>
    /// A swing that meets the ball, what the ball then touches, and the wait until the next ball is bowled.
    /// </summary>
    protected static void Bowl(params string[] touches)
    {
        Run("tap", "hit Bat");
        Run(touches);
        Run("wait 3.6");
    }

    protected static void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            Commands.Run(command);
        }
    }

    protected static GameObject Find(string name, int n = 0) => Host.Find(name, n);

    protected static string Text(string name, int n = 0) => Find(name, n).GetComponent<TextMeshProUGUI>().text;

    protected static string Material(string name) => Find(name).GetComponent<Renderer>().material.name;

    /// <summary>
    /// What the object's animator was asked since the last look.
    /// </summary>
    protected static string Animated(string name)
    {
        Animator animator = Find(name).GetComponent<Animator>();
        string calls = string.Join(", ", animator.calls);
        animator.calls.Clear();
        return calls;
    }

    protected static bool Logged(string text) => Host.Logs.Any(line => line.Contains(text));

    protected static AudioSource Music => SingleTon<AudioController>.Instance.gameObject.GetComponents<AudioSource>()[0];
}
