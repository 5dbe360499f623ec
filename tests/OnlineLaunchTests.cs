using System;
using System.IO;
using UnityEngine;
using Xunit;
using static Play;

public class OnlineLaunchTests
{
    static string Root(ContentServer server) { return "http://127.0.0.1:" + server.Port; }

    // Runs a launch to the menu with standard error (engine and server logs) captured.
    static string LaunchLogged(string dir, string webRoot)
    {
        return ErrorLog(() => Assert.Contains("percents: 100%", ShowAtMenu(Launch(dir, webRoot))));
    }

    [Fact]
    public void OnlineLaunchStoresNewerContentAndTheNextOneDownloadsNothing()
    {
        ContentServer server = ContentServer.Start(0);
        string dir = NewDir();
        try
        {
            Assert.Contains("getfile", LaunchLogged(dir, Root(server)));
            Assert.Contains("Add explorer", Helper.Base64Decode(File.ReadAllText(Path.Combine(dir, "Texts.txt"))));
            Assert.True(File.Exists(Path.Combine(dir, "Dialogs.txt")));
            Assert.Equal("Tracks and trails", Sql(dir, "SELECT titleSets FROM sets WHERE idSets=?", 2147480002));
            Assert.NotEqual("0", Sql(dir, "SELECT COUNT(*) FROM question WHERE idSets=?", 2147480002));
            Assert.Equal(2, PlayerPrefs.GetInt("Texts", 0));
            Assert.Equal(2, PlayerPrefs.GetInt("question", 0));
            CommandRunner menu = new CommandRunner(TextWriter.Null);
            Run(menu, "click ButtonPlay", "click ButtonNewGame", "click ButtonExplorer");
            Assert.Contains("[dropdown]: Add explorer", menu.Show());
            Assert.Equal("Grey wolf", LocaleManager.instance.enciclopedia.infoChapters[0].name);
            Assert.Equal("A friendly deer gives you a ride for a nut. Move three cells forward!", Locale.GetLocalizedDialog("Bonus action 11"));

            string again = LaunchLogged(dir, Root(server));
            Assert.Contains("checkfile&code_type=Texts", again);
            Assert.DoesNotContain("getfile", again);
        }
        finally { server.Stop(); }
    }

    [Fact]
    public void ServerVersionAtBuildVersionRemovesTheStoredCopy()
    {
        string data = NewDir();
        string source = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");
        foreach (string file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
        {
            string copy = data + file.Substring(source.Length).Replace("Texts.2.", "Texts.1.");
            Directory.CreateDirectory(Path.GetDirectoryName(copy));
            File.Copy(file, copy);
        }
        ContentServer newer = ContentServer.Start(0), older = ContentServer.Start(0, data);
        string dir = NewDir();
        try
        {
            LaunchLogged(dir, Root(newer));
            Assert.True(File.Exists(Path.Combine(dir, "Texts.txt")));
            LaunchLogged(dir, Root(older));
            Assert.False(File.Exists(Path.Combine(dir, "Texts.txt")));
            Assert.Equal("Add player", LocaleManager.instance.mainTexts["add_player"]);
            LaunchLogged(dir, Root(newer));
            Assert.Equal("Add explorer", LocaleManager.instance.mainTexts["add_player"]);
        }
        finally { newer.Stop(); older.Stop(); }
    }

    [Fact]
    public void StoppedServerLaunchGoesOnOfflineWithTheBundledContent()
    {
        ContentServer server = ContentServer.Start(0);
        server.Stop();
        string dir = NewDir();
        LaunchLogged(dir, Root(server));
        Assert.Equal(Enums.IsInternet.offline, StateManager.instance.isInternet);
        Assert.False(File.Exists(Path.Combine(dir, "Texts.txt")));
        Assert.Equal("Add player", LocaleManager.instance.mainTexts["add_player"]);
    }
}
