// Console start of the game: plays the Unity engine's part (see Game), one command a line from stdin.
using System;

public static class Program
{
    public static void Main(string[] args)
    {
        Console.Write(Game.Boot());
        string line;
        while (!Game.QuitRequested && (line = Console.ReadLine()) != null)
        {
            Console.Write(Game.Run(line));
            if (line.Trim() == "quit")
            {
                break;
            }
        }
        Console.Write(Game.Quit());
        Console.Out.Flush();
    }
}
