/*
 * Launches the game on a fresh temporary folder with no web root and checks that it reaches the
 * menu offline with a filled database. It then relaunches on the same folder to show the database
 * is neither refilled nor wiped. The second test lowers the stored dbVersion and adds rows to
 * player, game, playerAnswer and sets before relaunching, so the upgrade must raise the version
 * and keep each of those rows.
 */
using UnityEngine;
using Xunit;
using static Play;

public class LaunchTests
{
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
        // Sql binds the values to the ?s in order and returns the scalar as text, so counts are
        // compared with the string "0" and kept for comparison after the relaunch.
        string sets = Sql(dir, "SELECT COUNT(*) FROM sets WHERE idSets>=? AND setActive=?", 2147480000, 2);
        string questions = Sql(dir, "SELECT COUNT(*) FROM question");
        Assert.NotEqual("0", sets);
        Assert.NotEqual("0", questions);
        Sql(dir, "INSERT INTO player (namePlayer) VALUES (?)", "Ann");

        // Same folder, same database file: equal counts afterwards show the second launch added no
        // second copy of the content.
        ShowAtMenu(Launch(dir));
        Assert.Equal(sets, Sql(dir, "SELECT COUNT(*) FROM sets WHERE idSets>=?", 2147480000));
        Assert.Equal(questions, Sql(dir, "SELECT COUNT(*) FROM question"));
        Assert.Equal("Ann", Sql(dir, "SELECT namePlayer FROM player"));
    }

    [Fact]
    public void NewerBundledDatabaseUpgradesTheLiveOneKeepingItsRows()
    {
        string dir = NewDir();
        Launch(dir).Execute("wait 1");
        EngineHost.Reset();
        Sql(dir, "UPDATE setting SET dbVersion=?", 0);
        Sql(dir, "INSERT INTO player (namePlayer) VALUES (?)", "Ann");
        Sql(dir, "INSERT INTO game (idSets) VALUES (?)", 7);
        Sql(dir, "INSERT INTO playerAnswer (idQuestion, idGame) VALUES (?, ?)", 3, 1);
        Sql(dir, "INSERT INTO sets (idSets, titleSets, idLang, version, setActive) VALUES (?, ?, ?, ?, ?)", 5, "Mine", 1, 1, 1);

        Launch(dir).Execute("wait 1");

        Assert.True(StateManager.instance.isInitDB);
        Assert.Equal("1", Sql(dir, "SELECT dbVersion FROM setting"));
        Assert.Equal("Ann", Sql(dir, "SELECT namePlayer FROM player"));
        Assert.Equal("7", Sql(dir, "SELECT idSets FROM game"));
        Assert.Equal("3", Sql(dir, "SELECT idQuestion FROM playerAnswer"));
        Assert.Equal("Mine", Sql(dir, "SELECT titleSets FROM sets WHERE idSets=?", 5));
        Assert.NotEqual("0", Sql(dir, "SELECT COUNT(*) FROM sets WHERE idSets>=?", 2147480000));
    }
}
