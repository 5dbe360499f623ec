/*
 * Drives the parents' gate and the area behind it. Sum reads the two addends from the LockText
 * line that Show prints, Enter clicks each digit as a button and waits, and Gate chains them from
 * the menu; Parents launches and passes the gate. The tests check that a wrong sum keeps the menu,
 * that rows written through SqliteManager show in the statistics screens, and that a set the
 * server's page asks for is stored, listed and dealt once activated.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using static Play;

public class ParentTests
{
    // The sum on the gate, read as a parent reads it.
    static int Sum(CommandRunner run)
    {
        // For "LockText: 3 + 4 = " the groups are 3 and 4, giving 7; with no match the groups are
        // empty and int.Parse throws.
        Match sum = Regex.Match(run.Show(), @"LockText: (\d+) \+ (\d+) = ");
        return int.Parse(sum.Groups[1].Value) + int.Parse(sum.Groups[2].Value);
    }

    // Types an answer on the gate's number buttons.
    static void Enter(CommandRunner run, int answer)
    {
        // Each character of the decimal form is a button name, so 12 clicks 1 and then 2.
        foreach (char digit in answer.ToString())
            run.Execute("click " + digit);
        run.Execute("wait 1");
    }

    // From the menu through the gate into the parents' area.
    static void Gate(CommandRunner run)
    {
        Run(run, "wait 1", "click ButtonParents");
        Enter(run, Sum(run));
    }

    static CommandRunner Parents(string dir, string webRoot)
    {
        CommandRunner run = AtMenu(dir, webRoot);
        Gate(run);
        return run;
    }

    [Fact]
    public void TheGateOpensTheParentsAreaOnlyForTheRightSum()
    {
        CommandRunner run = AtMenu();
        Run(run, "wait 1", "click ButtonParents");
        int sum = Sum(run);
        // An answer one away from the sum that never ends in 0: 11 gives 12 rather than 10, and 7
        // gives 6.
        int wrong = sum % 10 == 1 ? sum + 1 : sum - 1;
        Enter(run, wrong);
        string shown = run.Show();
        // The lock shows the typed digits after " = ", and the scene stays MainMenu.
        Assert.Contains(" = " + wrong, shown);
        Assert.Contains("scenes: MainMenu", shown);
        // Closed and opened until the lock asks for the digits typed before: a new sum has none typed.
        for (int i = 0; i < 2000 && Sum(run) != wrong; i++)
            Run(run, "click LockClose", "click ButtonParents");
        run.Execute("wait 1");
        Assert.Contains("scenes: MainMenu", run.Show());
        // Typed again, the same digits now make the right sum and open ParentUserCustom.
        Enter(run, wrong);
        Assert.Contains("scenes: ParentUserCustom", run.Show());
    }

    [Fact]
    public void StatisticsShowThePlayerTheGameAndTheChosenAnswer()
    {
        string dir = NewDir();
        CommandRunner run = AtMenu(dir);
        // What a game stores: the player, the game, an answer (the first wrong one chosen).
        SqliteManager db = SqliteManager.instance;
        db.InsertPlayerName("Ann");
        int ann = db.GetIdPlayerName("Ann");
        db.InsertGame(new[] { new Player(ann, "Ann", true, Color.red, 0, null, Player.Difficulty.SuperEasy) });
        // The first index picks the field: this test reads field 10 of question 0 as its id and
        // field 2 as its text, the one expected in the answer row.
        string[,] cards = db.GetAllQuestion();
        db.InsertPlayerAnswer(int.Parse(cards[10, 0]), ann, db.GetActiveIdGame(), 0, 1, 0);
        Gate(run);
        string shown = run.Show();
        Assert.Contains("RowPlayer(Clone)/Name: Ann", shown);
        Assert.Contains("RowPlayer(Clone)/Games: 1", shown);
        Assert.Contains("RowPlayer(Clone)/Questions: 1", shown);
        Assert.Contains("RowPlayer(Clone)/Correct: 0", shown);
        Run(run, "click RowPlayer(Clone)/ButtonDetails", "click ButtonLastGame");
        shown = run.Show();
        Assert.Contains("StatisticsGames/PlayerName: Ann", shown);
        Assert.Contains("RowGame(Clone)/Set: " + Sql(dir, "SELECT titleSets FROM sets WHERE idSets=?", db.GetActiveIdSets()), shown);
        Assert.Contains("RowGame(Clone)/Questions: 1", shown);
        Run(run, "click RowGame(Clone)/ButtonDetails");
        shown = run.Show();
        Assert.Contains("RowAnswer(Clone)/Question: " + cards[2, 0], shown);
        Assert.Contains("RowAnswer(Clone)/ChosenIncorrectOne/Text: chosen", shown);
        Assert.DoesNotContain("ChosenCorrect", shown);
        Run(run, "click ButtonBackToGames", "click ButtonBackToPlayers");
        Assert.Contains("RowPlayer(Clone)/Name: Ann", run.Show());
    }

    // Online: the parents open the server's set page and the page asks for set 101.
    static CommandRunner Download(string dir, ContentServer server)
    {
        CommandRunner run = Parents(dir, "http://127.0.0.1:" + server.Port);
        Run(run, "click ButtonNewSets", "wait 1", "message WebView uniwebview://getSets?idSets=101", "wait 2");
        return run;
    }

    [Fact]
    public void ASetAskedForByTheServersPageIsStoredAndListed()
    {
        ContentServer server = ContentServer.Start(0);
        try
        {
            string dir = NewDir();
            CommandRunner run = Download(dir, server);
            UniWebView view = GameObject.Find("WebView").GetComponent<UniWebView>();
            // After installing, the view's address is the sets page with setup_ids=101_1, and its
            // html carries the installed message.
            Assert.Contains("customquest.php?sets_page&setup_ids=101_1;", view.url);
            Assert.Contains("Birds of the forest (4 questions) installed", view.html);
            Assert.Equal("4", Sql(dir, "SELECT COUNT(*) FROM question WHERE idSets=?", 101));
            Run(run, "click ButtonSets");
            Assert.Contains("RowSet(Clone)/Title: Birds of the forest", run.Show());
        }
        finally { server.Stop(); }
    }

    [Fact]
    public void ALinkCarryingSetHashStoresTheAuthHashTheNextLaunchReads()
    {
        ContentServer server = ContentServer.Start(0);
        try
        {
            string dir = NewDir();
            CommandRunner run = Parents(dir, "http://127.0.0.1:" + server.Port);
            // An ordinary https link carrying set_hash; a relaunch on the same folder without a
            // web root logs the kept hash as testAuth.
            Run(run, "click ButtonNewSets", "wait 1", "message WebView https://api.example/customquest.php?set_hash=abc123");
            Assert.Contains("testAuth:abc123", ErrorLog(() => AtMenu(dir)));
        }
        finally { server.Stop(); }
    }

    [Fact]
    public void TheActivatedSetIsTheOneTheNextGameDeals()
    {
        ContentServer server = ContentServer.Start(0);
        try
        {
            CommandRunner run = Download(NewDir(), server);
            Run(run, "click ButtonSets");
            // Single throws unless exactly one live ElementSets has idSets 101, so a duplicated
            // row fails here.
            ElementSets birds = EngineHost.AllLiveObjects().Select(g => g.GetComponent<ElementSets>()).Single(s => s != null && s.idSets == 101);
            // Its row is the third listed, after Tracks and trails and Forest friends.
            Run(run, "click RowSet(Clone)/ButtonSet#3", "click DialogAccept");
            Assert.Same(birds.sprChecked[1], birds.btnSet.image.sprite);
            Run(run, "click ButtonHome");
            ShowAtMenu(run);
            // A two-player game on the Explorer line with a typed move of one cell, so the first
            // card comes from the set just activated.
            Run(run, "wait 1", "click ButtonPlay", "click ButtonNewGame", "click ButtonExplorer", "type Name1 Ann",
                "type Name2 Bob", "click ButtonStart", "wait 8", "click MoveField", "type MoveField +1", "wait 4");
            // Set 101's one super-easy question (the bundled set asks it too, answered "An owl").
            Assert.Contains("CardPanel/QuestionText: Which bird hoots at night?", run.Show());
            Assert.Contains("Answers/RightAnswer/Text: Owl", run.Show());
        }
        finally { server.Stop(); }
    }
}
