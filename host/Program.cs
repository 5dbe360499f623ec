using System;

// The start: boots the player at build index 0, then runs typed commands from standard input.
public static class Program
{
    public static void Main()
    {
        CommandRunner.Boot();
        CommandRunner runner = new CommandRunner(Console.Out);
        string line;
        while (!runner.Done && !UnityEngine.EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
            runner.Execute(line);
    }
}
