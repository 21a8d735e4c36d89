using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;

/// <summary>
/// The start: boots the first scene, then runs frames and the typed commands. At a terminal the
/// game runs in real time between commands; with piped input, time passes only by the commands.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        string dataPath = args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "PersistentData");
        Scene.Boot(dataPath, Array.IndexOf(args, "pc") > 0, Array.IndexOf(args, "debug") > 0);
        Console.WriteLine(Shell.Help);
        BlockingCollection<string> lines = new BlockingCollection<string>();
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                lines.Add(line);
            }
            lines.CompleteAdding();
        }) { IsBackground = true }.Start();

        bool realTime = !Console.IsInputRedirected;
        Stopwatch clock = Stopwatch.StartNew();
        while (!Engine.QuitRequested)
        {
            string line;
            if (lines.TryTake(out line, realTime ? 33 : Timeout.Infinite))
            {
                Console.WriteLine("> " + line);
                try
                {
                    if (!Shell.Execute(line))
                    {
                        break;
                    }
                }
                catch (ArgumentException e)
                {
                    Console.WriteLine(e.Message);
                }
            }
            else if (lines.IsCompleted)
            {
                // The end of piped input quits as the quit command does.
                Shell.Execute("quit");
                break;
            }
            else if (realTime)
            {
                Engine.Frame((float)clock.Elapsed.TotalSeconds);
            }
            clock.Restart();
        }
        Environment.Exit(0);
    }
}
