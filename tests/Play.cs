using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityHost;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the example's scene in the host with given saved prefs and plays it as a player would.</summary>
public abstract class Play : IDisposable
{
    public const string Select = "Canvas/mainPanel/codePanel/SelectPanel/Scroll View/Viewport/Content/";
    public const string Program = "Canvas/mainPanel/codePanel/ExecutePanel/Scroll View/Viewport/Content";
    public const string Levels = "Canvas/BigMapPanel/Scroll/Viewport/Content/";
    static readonly string prefsFile = Path.Combine(Path.GetTempPath(), "game-tests-prefs.txt");

    /// <summary>A first launch, or one with these saved prefs (int and float values).</summary>
    protected static void Launch(params (string key, object value)[] prefs)
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefsFile);
        File.Delete(prefsFile);
        Host.NewScene();
        foreach (var (key, value) in prefs)
            if (value is float f) PlayerPrefs.SetFloat(key, f);
            else PlayerPrefs.SetInt(key, (int)value);
        Relaunch();
    }

    /// <summary>The next launch: a fresh scene over the prefs saved so far.</summary>
    protected static void Relaunch()
    {
        Host.NewScene();
        GameScene.Build();
        Host.Frame();
    }

    protected static GameObject Find(string path) => Host.Find(path) ?? throw new Exception("nothing at " + path);
    protected static T Get<T>(string path) => Find(path).GetComponent<T>();
    protected static string TextOf(string path) => Get<Text>(path).text;
    protected static bool Active(string path) => Find(path).activeInHierarchy;
    protected static string SpriteOf(string path) => Get<Image>(path).sprite?.name;

    protected static void Click(string path)
    {
        Assert.Null(Host.Click(path));
        Host.Frame();
    }

    protected static void Wait(float seconds) => Host.Wait(seconds);

    /// <summary>Runs frames until the condition holds, at most for the given seconds.</summary>
    protected static void WaitFor(System.Func<bool> condition, float seconds = 10)
    {
        for (int i = 0; i < seconds * 50 && !condition(); i++) Host.Frame();
        Assert.True(condition());
    }

    /// <summary>Drags a block from the select panel and drops it at height y.</summary>
    protected static void Drag(string block, float y = 0)
    {
        Host.Drag(Select + block, 0, y);
        Host.Frame();
    }

    /// <summary>Enters a level from the map, closes the win condition and skips the dialogue.</summary>
    protected static void Enter(int level)
    {
        Click(Levels + "level" + level + "Btn");
        Click("Canvas/WinConditionPanel/closeBtn");
        if (level <= 2) Click("Canvas/ChatPanel/SkipBtn");
        Wait(3);
    }

    /// <summary>Writes a program of blocks such as "F", "R", "L", "F3" (forward, repeated three times) and runs it.</summary>
    protected static void Run(params string[] blocks)
    {
        foreach (string block in blocks)
        {
            int index = Find(Program).transform.childCount;
            Drag(block[0] == 'F' ? "forwordBtn" : block[0] == 'R' ? "rightBtn" : "leftBtn");
            if (block.Length > 1) Drag(new[] { "twoBtn", "threeBtn", "fourBtn", "fiveBtn" }[block[1] - '2'], -120 * index);
        }
        Click("Canvas/mainPanel/leftPanel/runBtn");
    }

    public void Dispose() => Assert.Empty(Host.Exceptions);
}
