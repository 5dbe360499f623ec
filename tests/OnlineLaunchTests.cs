/*
 * Runs launches against a local ContentServer and checks what they download, store and fall back
 * to. Root turns the server's port into the web root that Launch hands over as UNITY_WEB_ROOT.
 * LaunchLogged runs a launch to the menu inside ErrorLog, so tests can search the captured log for
 * request names such as getfile and checkfile. DataCopy clones the served data folder so a test
 * can rename or append files and serve the changed copy from another server.
 */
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

    // A copy of the server's data folder, to serve changed files from.
    static string DataCopy()
    {
        string data = NewDir();
        string source = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");
        foreach (string file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
        {
            // Substring keeps the part below source, separator included, so
            // source/files/en/Texts.2.csv becomes data/files/en/Texts.2.csv.
            string copy = data + file.Substring(source.Length);
            Directory.CreateDirectory(Path.GetDirectoryName(copy));
            File.Copy(file, copy);
        }
        return data;
    }

    [Fact]
    public void OnlineLaunchStoresNewerContentAndTheNextOneDownloadsNothing()
    {
        ContentServer server = ContentServer.Start(0);
        string dir = NewDir();
        try
        {
            Assert.Contains("getfile", LaunchLogged(dir, Root(server)));
            // The stored Texts.txt holds Base64 text, decoded here to find the server's wording.
            Assert.Contains("Add explorer", Helper.Base64Decode(File.ReadAllText(Path.Combine(dir, "Texts.txt"))));
            Assert.True(File.Exists(Path.Combine(dir, "Dialogs.txt")));
            Assert.Equal("Tracks and trails", Sql(dir, "SELECT titleSets FROM sets WHERE idSets=?", 2147480002));
            Assert.NotEqual("0", Sql(dir, "SELECT COUNT(*) FROM question WHERE idSets=?", 2147480002));
            // PlayerPrefs keeps 2 for both Texts and question, the number carried in served file
            // names such as Texts.2.csv.
            Assert.Equal(2, PlayerPrefs.GetInt("Texts", 0));
            Assert.Equal(2, PlayerPrefs.GetInt("question", 0));
            // A new runner without Boot drives the launch that is already running instead of
            // starting another.
            CommandRunner menu = new CommandRunner(TextWriter.Null);
            Run(menu, "click ButtonPlay", "click ButtonNewGame", "click ButtonExplorer");
            Assert.Contains("[dropdown]: Add explorer", menu.Show());
            Assert.Equal("Grey wolf", LocaleManager.instance.enciclopedia.infoChapters[0].name);
            Assert.Equal("A friendly deer gives you a ride for a nut. Move three cells forward!", Locale.GetLocalizedDialog("Bonus action 11"));

            // The same folder against the same server: the log shows a checkfile for Texts and no
            // getfile, so the stored copy is kept.
            string again = LaunchLogged(dir, Root(server));
            Assert.Contains("checkfile&code_type=Texts", again);
            Assert.DoesNotContain("getfile", again);
        }
        finally { server.Stop(); }
    }

    [Fact]
    public void ServerVersionAtBuildVersionRemovesTheStoredCopy()
    {
        string data = DataCopy();
        // Renamed from .2 to .1, the copy's server offers Texts under the lower number while its
        // other files stay as served.
        File.Move(Path.Combine(data, "files", "en", "Texts.2.csv"), Path.Combine(data, "files", "en", "Texts.1.csv"));
        ContentServer newer = ContentServer.Start(0), older = ContentServer.Start(0, data);
        string dir = NewDir();
        try
        {
            LaunchLogged(dir, Root(newer));
            Assert.True(File.Exists(Path.Combine(dir, "Texts.txt")));
            // Against the server offering Texts at 1, the stored Texts.txt is deleted and
            // mainTexts falls back to "Add player"; the next launch against the newer server
            // fetches it again.
            LaunchLogged(dir, Root(older));
            Assert.False(File.Exists(Path.Combine(dir, "Texts.txt")));
            Assert.Equal("Add player", LocaleManager.instance.mainTexts["add_player"]);
            LaunchLogged(dir, Root(newer));
            Assert.Equal("Add explorer", LocaleManager.instance.mainTexts["add_player"]);
        }
        finally { newer.Stop(); older.Stop(); }
    }

    // The new sets file lists the bundled set too: its questions, missing from the new questions file, go inactive.
    [Fact]
    public void TheSetsListedByTheServerHaveTheirOldQuestionsMadeInactive()
    {
        string data = DataCopy();
        // Only the served copy changes, so the original data folder goes on serving the other
        // tests unchanged.
        File.AppendAllText(Path.Combine(data, "files", "en", "sets.2.csv"), "2147480001,Forest friends,1,1,2\n");
        ContentServer server = ContentServer.Start(0, data);
        string dir = NewDir();
        try
        {
            LaunchLogged(dir, Root(server));
            Assert.Equal("0", Sql(dir, "SELECT COUNT(*) FROM question WHERE idSets=? AND active=?", 2147480001, 1));
            Assert.NotEqual("0", Sql(dir, "SELECT COUNT(*) FROM question WHERE idSets=? AND active=?", 2147480002, 1));
        }
        finally { server.Stop(); }
    }

    // The server goes away after the connection check: the request in flight times out, and the
    // launch goes on offline.
    [Fact]
    public void AServerLostMidLaunchEndsTheRequestAndTheLaunchGoesOnOffline()
    {
        ContentServer server = ContentServer.Start(0);
        CommandRunner run = Launch(NewDir(), Root(server));
        // Up to 100 waits of 0.1 give the connection check time to set online before the server is
        // stopped.
        for (int i = 0; i < 100 && StateManager.instance.isInternet != Enums.IsInternet.online; i++)
            run.Execute("wait 0.1");
        // Found while the server is up, so its statusRequest can still be read once the launch has
        // gone offline.
        ServerApi api = UnityEngine.Object.FindObjectOfType<ServerApi>();
        server.Stop();
        // Up to 200 waits give the request in flight time to end.
        for (int i = 0; i < 200 && StateManager.instance.isInternet != Enums.IsInternet.offline; i++)
            run.Execute("wait 0.1");
        Assert.Equal(Enums.IsRequest.none, api.statusRequest);
        Assert.Contains("percents: 100%", ShowAtMenu(run));
    }

    [Fact]
    public void StoppedServerLaunchGoesOnOfflineWithTheBundledContent()
    {
        ContentServer server = ContentServer.Start(0);
        // Stopped before the launch, so the address built by Root answers no request.
        server.Stop();
        string dir = NewDir();
        LaunchLogged(dir, Root(server));
        Assert.Equal(Enums.IsInternet.offline, StateManager.instance.isInternet);
        Assert.False(File.Exists(Path.Combine(dir, "Texts.txt")));
        Assert.Equal("Add player", LocaleManager.instance.mainTexts["add_player"]);
    }
}
