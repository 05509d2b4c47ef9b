using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a reset engine with the start's own scene builders. The engine's state is
/// static, so the tests run one at a time; the persistent hub and store stay, as across a scene load.
/// </summary>
[Collection("Engine")]
public abstract class GameTest
{
    protected GameTest()
    {
        Engine.Reset();
        Scenes.Register();
    }

    /// <summary>
    /// Loads a scene, runs its first frames and closes the popups the persistent hub left open.
    /// </summary>
    protected static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Engine.Run(0.1f);
        foreach (PopUp p in UnityEngine.Object.FindObjectsOfType<PopUp>()) UnityEngine.Object.Destroy(p.gameObject);
        Engine.Run(0.2f);
    }

    /// <summary>
    /// Starts a mission from the main menu with play time on the first gun, as a returning player
    /// (gun selection shown) or a new one (play starts at once).
    /// </summary>
    protected static GamePlayController Mission(bool returning = false, float gunTime = 300)
    {
        Load("Main");
        PlayerPrefs.SetFloat("Sniper AK47_Time", gunTime);
        if (returning) PlayerPrefs.SetString("Level_Completed", "true");
        Load("GamePlay");
        return Find<GamePlayController>();
    }

    protected static T Find<T>() where T : UnityEngine.Object
    {
        return UnityEngine.Object.FindObjectOfType<T>();
    }

    protected static string Text(string name)
    {
        return GameObject.Find(name).GetComponent<Text>().text;
    }

    protected static float Alpha(string name)
    {
        return GameObject.Find(name).GetComponent<CanvasGroup>().alpha;
    }

    /// <summary>
    /// What the action logs while it runs, with the frames given after it.
    /// </summary>
    protected static string Logged(Action action, float seconds = 0)
    {
        TextWriter console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try
        {
            action();
            Engine.Run(seconds);
        }
        finally
        {
            Console.SetOut(console);
        }
        return log.ToString();
    }
}
