using System;
using System.IO;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in is static state: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the game afresh at the menu, as the host does, with what it prints captured.</summary>
public abstract class GameTest : IDisposable
{
    private readonly TextWriter console = Console.Out;
    private readonly StringWriter printed = new StringWriter();

    protected GameTest()
    {
        EngineLoop.Reset();
        UnityPurchasing.Paid = false;
        Screen.width = 1080;
        Screen.height = 1920;
        Constants.NumerousConstants.InvisibleBonusIsOn = Constants.NumerousConstants.CrossPromoShown = false;
        Constants.NumerousConstants.AdShowRateCount = 0;
        Constants.NumerousConstants.GenerateBonusTimeStep = 10.0f;
        Console.SetOut(printed);
        Scenes.Register();
        SceneManager.LoadScene(0);
    }

    public void Dispose() => Console.SetOut(console);

    protected string Printed => printed.ToString();

    protected int Times(string line) => Printed.Split(line).Length - 1;

    protected static void Run(params string[] commands)
    {
        foreach (string command in commands)
            Program.Run(command);
    }

    protected static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

    /// <summary>From the menu into world 0, with its first frame run.</summary>
    protected static void Play() => Run("frames 1", "send MainMenu ButtonClickAction 0", "send Worlds SelectWorld 0", "frames 1");

    /// <summary>Runs frames until the condition holds; false when it never does.</summary>
    protected static bool RunUntil(Func<bool> condition, int maxFrames)
    {
        for (int i = 0; i < maxFrames && !condition(); i++)
            EngineLoop.RunFrames(1);
        return condition();
    }
}
