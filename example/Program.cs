// The start: runs the game headless and reads the player's commands from standard input, one a line.
using System;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        Startup.Run();
        Host.Run(1f);
        Console.WriteLine("Ready. Commands: wait S, click NAME, toggle NAME, drag NAME DX, press NAME, release NAME, key K, screen, load SCENE, quit");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0) continue;
            Console.WriteLine(Player.Command(line));
            if (line.Trim() == "quit") break;
        }
    }
}
