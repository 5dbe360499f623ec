using System;
using System.IO;
using Mono.Data.Sqlite;
using UnityEngine;
using Xunit;

public class LaunchTests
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

    public static string Sql(string dir, string sql)
    {
        using (SqliteConnection c = new SqliteConnection("Data Source=" + Path.Combine(dir, "db_v2.db")))
        {
            c.Open();
            using (SqliteCommand cmd = new SqliteCommand(sql, c))
                return Convert.ToString(cmd.ExecuteScalar());
        }
    }

    [Fact]
    public void OfflineLaunchPreparesTheDatabaseAndReachesTheMenu()
    {
        string dir = NewDir();
        CommandRunner run = Launch(dir);
        run.Execute("wait 1");
        Assert.True(StateManager.instance.isInitDB);
        Assert.Equal(Enums.IsInternet.offline, StateManager.instance.isInternet);
        string shown = ShowAtMenu(run);
        Assert.Contains("LaunchScreen/percents: 100%", shown);
        Assert.Contains("MainMenu", shown);
        string sets = Sql(dir, "SELECT COUNT(*) FROM sets WHERE idSets>=2147480000 AND setActive=2");
        string questions = Sql(dir, "SELECT COUNT(*) FROM question");
        Assert.NotEqual("0", sets);
        Assert.NotEqual("0", questions);
        Sql(dir, "INSERT INTO player (namePlayer) VALUES ('Ann')");

        ShowAtMenu(Launch(dir));
        Assert.Equal(sets, Sql(dir, "SELECT COUNT(*) FROM sets WHERE idSets>=2147480000"));
        Assert.Equal(questions, Sql(dir, "SELECT COUNT(*) FROM question"));
        Assert.Equal("Ann", Sql(dir, "SELECT namePlayer FROM player"));
    }

    [Fact]
    public void NewerBundledDatabaseUpgradesTheLiveOneKeepingItsRows()
    {
        string dir = NewDir();
        Launch(dir).Execute("wait 1");
        EngineHost.Reset();
        Sql(dir, "UPDATE setting SET dbVersion=0; INSERT INTO player (namePlayer) VALUES ('Ann');"
            + " INSERT INTO game (idSets) VALUES (7); INSERT INTO playerAnswer (idQuestion, idGame) VALUES (3, 1);"
            + " INSERT INTO sets (idSets, titleSets, idLang, version, setActive) VALUES (5, 'Mine', 1, 1, 1)");

        Launch(dir).Execute("wait 1");

        Assert.True(StateManager.instance.isInitDB);
        Assert.Equal("1", Sql(dir, "SELECT dbVersion FROM setting"));
        Assert.Equal("Ann", Sql(dir, "SELECT namePlayer FROM player"));
        Assert.Equal("7", Sql(dir, "SELECT idSets FROM game"));
        Assert.Equal("3", Sql(dir, "SELECT idQuestion FROM playerAnswer"));
        Assert.Equal("Mine", Sql(dir, "SELECT titleSets FROM sets WHERE idSets=5"));
        Assert.NotEqual("0", Sql(dir, "SELECT COUNT(*) FROM sets WHERE idSets>=2147480000"));
    }
}
