using System;

/// Plays the Unity player: boots the game and runs the commands read from standard input.
static class Program
{
    static void Main(string[] args)
    {
        Host.output = Console.WriteLine;
        Host.Boot(args.Length > 0 ? args[0] : null);
        string line;
        while ((line = Console.ReadLine()) != null) Host.Exec(line);
    }
}
