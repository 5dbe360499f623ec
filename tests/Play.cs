using System;
using System.IO;
using Mono.Data.Sqlite;
using UnityEngine;

// What the tests do as a player does: launch on a fresh device, walk the menu, wait for the game.
static class Play
{
    // A fresh device: its own persistentDataPath, no network unless a web root is given.
    public static CommandRunner Launch(string dir, string webRoot = null)
    {
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dir);
        Environment.SetEnvironmentVariable("UNITY_WEB_ROOT", webRoot);
        CommandRunner.Boot();
        return new CommandRunner(TextWriter.Null);
    }

    public static string NewDir()
    {
        string dir = Path.Combine(Path.GetTempPath(), "fq-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    // What `show` prints once the menu scene has loaded, while the launch screen fades out.
    public static string ShowAtMenu(CommandRunner run)
    {
        string shown = run.Show();
        for (int i = 0; i < 60 && !shown.Contains("MainMenu"); i++)
        {
            run.Execute("wait 0.5");
            shown = run.Show();
        }
        return shown;
    }

    // Launches on dir (a fresh device if none) and waits for the menu.
    public static CommandRunner AtMenu(string dir = null, string webRoot = null)
    {
        CommandRunner run = Launch(dir ?? NewDir(), webRoot);
        ShowAtMenu(run);
        return run;
    }

    // Ann and Bob, two humans, start a game on the given line from the menu.
    public static CommandRunner NewGame(string dir = null, string line = "ButtonExplorer")
    {
        CommandRunner run = AtMenu(dir);
        Run(run, "click ButtonPlay", "click ButtonNewGame", "click " + line, "click Players2",
            "type Name1 Ann", "type Name2 Bob", "click ButtonStart");
        return run;
    }

    public static void Run(CommandRunner run, params string[] commands)
    {
        foreach (string command in commands)
            run.Execute(command);
    }

    // Frames until the game is on and done holds; an achievement or level on the way gets the tap a
    // player gives it, unless tap is false (the achievement tests tap their own).
    public static GameManager Until(CommandRunner run, Func<GameManager, bool> done, bool tap = true)
    {
        for (int i = 0; i < 900; i++)
        {
            GameManager gm = UnityEngine.Object.FindObjectOfType<GameManager>();
            if (gm != null && done(gm))
                return gm;
            foreach (string ok in new[] { "AchievementOkButton", "LevelOkButton" })
                if (tap && GameObject.Find(ok) != null)
                    run.Execute("click " + ok);
            run.Execute("wait 0.1");
        }
        throw new TimeoutException();
    }

    // The turn is over: the die spins and waits for a tap.
    public static bool DieSpins(GameManager gm)
    {
        return gm.cubeGenerator.gameObject.activeInHierarchy && !gm.cubeGenerator.moveAllowed
            && gm.cubeGenerator.GetComponent<Collider>().enabled;
    }

    // The lowest value read after each of the given number of frames (an animation's deepest point).
    public static float Lowest(CommandRunner run, int frames, Func<float> read)
    {
        float low = float.MaxValue;
        for (int i = 0; i < frames; i++)
        {
            run.Execute("wait 0");
            low = Math.Min(low, read());
        }
        return low;
    }

    // A die that shows the given faces in turn, then the last one (Cube reads seedRand.Next(99, 601) / 100).
    public class Die : System.Random
    {
        readonly int[] faces;
        int thrown;
        public Die(params int[] faces) { this.faces = faces; }
        public override int Next(int min, int max) { return faces[Math.Min(thrown++, faces.Length - 1)] * 100; }
    }

    // Runs sql on the device's database, its ?s bound to the values in order.
    public static string Sql(string dir, string sql, params object[] values)
    {
        using (SqliteConnection c = new SqliteConnection("Data Source=" + Path.Combine(dir, "db_v2.db")))
        {
            c.Open();
            using (SqliteCommand cmd = new SqliteCommand(sql, c))
            {
                foreach (object value in values)
                    cmd.Parameters.Add(new SqliteParameter { Value = value });
                return Convert.ToString(cmd.ExecuteScalar());
            }
        }
    }

    // What the action writes to standard error (engine and server logs).
    public static string ErrorLog(Action action)
    {
        TextWriter err = Console.Error;
        StringWriter log = new StringWriter();
        Console.SetError(log);
        try { action(); }
        finally { Console.SetError(err); }
        return log.ToString();
    }
}
