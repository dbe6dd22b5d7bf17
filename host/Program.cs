// The host: does Unity's part for the game's scripts (see README.md). It starts on the splash
// scene (or the scene named by its argument), runs the frame loop in real time and reads a
// player's commands from standard input.
using System;
using System.Collections.Concurrent;
using System.Threading;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        var commands = new BlockingCollection<string>();
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null) commands.Add(line);
            commands.CompleteAdding();
        }) { IsBackground = true }.Start();

        GameHost.Start(args.Length > 0 ? args[0] : GameHost.FirstScene);
        while (!Engine.QuitRequested)
        {
            if (commands.TryTake(out string command, 16))
            {
                GameHost.Run(command);
                if (command.Trim() == "quit") return 0;
            }
            else if (commands.IsCompleted)
            {
                GameHost.Run("quit");
                return 0;
            }
            else if (!GameHost.Paused) Engine.Frame();
        }
        return 0;
    }
}
