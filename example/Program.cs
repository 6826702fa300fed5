using System;

/// <summary>The start: builds the level "Game" and reads commands from standard input until it ends.</summary>
public static class Program
{
    public static void Main()
    {
        Host host = new Host(Console.Out);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            host.Execute(line);
        }
    }
}
