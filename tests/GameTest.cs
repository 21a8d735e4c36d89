using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Boots the game through the start's own scene and input for each test, on a fresh data folder.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

    protected void Boot(float seconds = 2f, bool debug = false, bool pc = false)
    {
        // The same land, spawns and patrols on every run.
        UnityEngine.Random.InitState(1);
        Scene.Boot(DataPath, pc, debug);
        Shell.Wait(seconds);
    }

    /// <summary>
    /// Boots and starts a game from the title; the intro comic is skipped, then the tutorial too
    /// unless a test wants it (then the controls help is closed), as a player can. debug starts the debug app mode (GM button);
    /// pc the PC build, in save slot 1.
    /// </summary>
    protected void EnterGame(bool tutorial = false, bool debug = false, bool pc = false)
    {
        Boot(2f, debug, pc);
        Run(pc ? "click LoginWindow_PC/Start" : "click LoginWindow/Start", pc ? "click ArchiveWindow/ArchiveBtn1" : "",
            "wait 3", "click ComicInsetWindow/JumpOver", "wait 2");
        if (!tutorial)
        {
            Run("click ContinueGuideWindow/CloseGuide", "wait 1", "click BaseOperateWindow/Close", "wait 1");
        }
    }

    /// <summary>
    /// Types a command into the GM window of the debug app mode, e.g. "Amg101001+2+1": two more
    /// natives, idle (as many as recruiting them would give).
    /// </summary>
    protected void Gm(string command)
    {
        Run("click MainUiWindow/GM", "wait 1", "type GMWindow/InputField " + command, "click GMWindow/OK", "click GMWindow/Close", "wait 1");
    }

    /// <summary>
    /// Takes the oxygen tanks (the one the first step after the tutorial hands) out of the backpack.
    /// </summary>
    protected static void PutAwayOxygenTanks()
    {
        foreach (string tank in GameManager.Instance.BackpackData.Items().Keys.Where(key => key.StartsWith("Amg303000")).ToList())
        {
            GameManager.Instance.BackpackData.RemoveItem(tank, 1);
        }
    }

    protected void Run(params string[] lines)
    {
        foreach (string line in lines)
        {
            Shell.Execute(line);
        }
    }

    /// <summary>
    /// Runs the lines and returns what the game printed meanwhile (an exception logs "[Exception]").
    /// </summary>
    protected string Printed(params string[] lines)
    {
        TextWriter console = Console.Out;
        StringWriter printed = new StringWriter();
        Console.SetOut(printed);
        try
        {
            Run(lines);
        }
        finally
        {
            Console.SetOut(console);
        }
        return printed.ToString();
    }

    /// <summary>
    /// Waits (in game time) until the game server has received the action (count times), or fails.
    /// </summary>
    protected void WaitForRequest(string actionId, int count = 1)
    {
        WaitUntil(() => Count(actionId) >= count, "the game server got no " + actionId);
    }

    /// <summary>
    /// The last request of that action, once the game server has received count of them.
    /// </summary>
    protected Dictionary<string, object> LastRequest(string actionId, int count = 1)
    {
        WaitForRequest(actionId, count);
        return Scene.GameServer.Requests.Last(request => Convert.ToString(request["actionId"]) == actionId);
    }

    /// <summary>
    /// Waits (in game time) until the condition holds, e.g. a server message has been handled, or fails.
    /// </summary>
    protected static void WaitUntil(Func<bool> condition, string what)
    {
        for (int i = 0; i < 100 && !condition(); i++)
        {
            Shell.Wait(0.1f);
        }
        Assert.True(condition(), what);
    }

    protected static bool Requested(string actionId)
    {
        return Count(actionId) > 0;
    }

    /// <summary>
    /// How many requests of that action the game server has received since the boot.
    /// </summary>
    protected static int Count(string actionId)
    {
        return Scene.GameServer.Requests.Count(request => Convert.ToString(request["actionId"]) == actionId);
    }

    public void Dispose()
    {
        Engine.Reset();
    }
}
