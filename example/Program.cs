// The host's part: starts the game at its first scene on the data folder that CUBE_DATA names (./save
// when unset), then plays the commands typed on standard input until their end or Application.Quit.
using System;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Scenes.Start(Environment.GetEnvironmentVariable("CUBE_DATA") ?? "save");
        var commands = new Commands(Console.Out);
        string line;
        while (!Host.quit && (line = Console.ReadLine()) != null)
        {
            try
            {
                commands.Run(line);
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e);
            }
        }
    }
}
