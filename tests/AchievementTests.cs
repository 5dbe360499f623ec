using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class AchievementTests
{
    static void Run(CommandRunner run, params string[] commands)
    {
        foreach (string command in commands)
            run.Execute(command);
    }

    static void Until(CommandRunner run, Func<bool> done)
    {
        for (int i = 0; i < 900 && !done(); i++)
            run.Execute("wait 0.1");
        Assert.True(done());
    }

    static bool Loaded(string scene)
    {
        return SceneManager.GetSceneByName(scene).name != null;
    }

    // Ann and Bob, two humans, on the main line; Ann's turn, the intro closed.
    static GameManager NewGame(string dir)
    {
        CommandRunner run = LaunchTests.Launch(dir);
        LaunchTests.ShowAtMenu(run);
        Run(run, "click ButtonPlay", "click ButtonNewGame", "click ButtonExplorer", "click Players2",
            "type Name1 Ann", "type Name2 Bob", "click ButtonStart");
        GameManager gm = null;
        Until(run, () => (gm = UnityEngine.Object.FindObjectOfType<GameManager>()) != null && gm.introPanel.activeSelf
            && gm.cubeGenerator.GetComponent<Collider>().enabled);
        run.Execute("click IntroOkButton");
        return gm;
    }

    // Ann steps onto the question cell 1 and answers right.
    static void AnswerRight(CommandRunner run, GameManager gm)
    {
        Run(run, "click MoveField", "type MoveField +1");
        Until(run, () => gm.uiManager.card.okButton.gameObject.activeInHierarchy && gm.uiManager.card.okButton.enabled);
        run.Execute("click RightAnswer");
        Until(run, () => Loaded("SingleAchievement"));
        run.Execute("wait 2");
    }

    [Fact]
    public void AFirstRightAnswerShowsItsAchievementAndClosingItGoesOn()
    {
        CommandRunner run = new CommandRunner(TextWriter.Null);
        GameManager gm = NewGame(LaunchTests.NewDir());
        AnswerRight(run, gm);
        string shown = run.Show();
        Assert.Contains("SingleAchievement/PanelAchievements/PlayerName: Ann", shown);
        Assert.Contains("SingleAchievement/PanelAchievements/AchievementText: Answer your first question right", shown);
        Assert.True(GameObject.Find("Medal1").activeSelf);
        run.Execute("click AchievementOkButton");
        Until(run, () => gm.currentPlayer.Playername == "Bob" && gm.cubeGenerator.GetComponent<Collider>().enabled);
        Assert.False(Loaded("SingleAchievement"));
        Assert.Equal(1f, Time.timeScale);
        Assert.True(gm.players[0].achievement.gotAchievements[(int)AchievementManager.AchiementsType.Answer1]);
    }

    [Fact]
    public void AThirdAchievementShowsTheLevelAndThePlateItsStars()
    {
        CommandRunner run = new CommandRunner(TextWriter.Null);
        GameManager gm = NewGame(LaunchTests.NewDir());
        // The backpack and the album, each opened and closed, then a right answer.
        foreach (string panel in new[] { "Backpack", "Album" })
        {
            Run(run, "click Plate0/" + panel + "Button", "click " + panel + "CloseButton");
            Until(run, () => Loaded("SingleAchievement"));
            Run(run, "wait 2", "click AchievementOkButton");
            Assert.False(Loaded("LevelGot"));
        }
        AnswerRight(run, gm);
        run.Execute("click AchievementOkButton");
        Until(run, () => Loaded("LevelGot"));
        run.Execute("wait 2");
        Assert.Contains("LevelGot/LevelName: Newbie", run.Show());
        Assert.Equal(new[] { true, false, false, false, false }, GameObject.Find("LevelGot").GetComponent<GotLevelUI>().stars.Select(s => s.activeSelf));
        run.Execute("click LevelOkButton");
        Assert.False(Loaded("LevelGot"));
        Assert.Contains("PlayersPanel/Plate0/LevelName: Newbie", run.Show());
        Assert.True(gm.uiManager.inGamePlayersPanel.innerPlates[0].stars[0].activeSelf);
    }

    [Fact]
    public void TheAchievementsScreenFromTheMenuListsTheStoredPlayersWithTheirPlates()
    {
        string dir = LaunchTests.NewDir();
        CommandRunner run = LaunchTests.Launch(dir);
        LaunchTests.ShowAtMenu(run);
        LaunchTests.Sql(dir, "INSERT INTO player (namePlayer) VALUES ('Bob'); INSERT INTO player (namePlayer) VALUES ('Ann')");
        foreach (int id in new[] { 1, 2 })
        {
            AchievementManager.Achievement a = new AchievementManager.Achievement { idDbPlayer = id, playerName = id == 1 ? "Bob" : "Ann" };
            a.gotAchievements[(int)AchievementManager.AchiementsType.Album] = id == 2;
            AchievementManager.instance.SaveAchievement(a);
        }
        Run(run, "click ButtonAchievements", "wait 1", "click PlayerRow/Plates/open_photoalbum");
        string shown = run.Show();
        Assert.Contains("Achievements/List/PlayerRow/PlayerNumber: 1\n", shown.Replace("\r", ""));
        Assert.Contains("Achievements/List/PlayerRow/PlayerName: Ann", shown);
        Assert.Contains("Achievements/List/PlayerRow(Clone)/PlayerName: Bob", shown);
        Assert.Contains("Achievements/Description: Open your photo album", shown);
        Image[] ann = GameObject.Find("PlayerRow").GetComponent<SingleAchievementUI>().achivementPlates;
        Image[] bob = GameObject.Find("PlayerRow(Clone)").GetComponent<SingleAchievementUI>().achivementPlates;
        Assert.Equal(new[] { 4 }, Enumerable.Range(0, 27).Where(i => ann[i].color.a == 1f));
        Assert.DoesNotContain(bob, plate => plate.color.a == 1f);
        // A tap on Bob's plate moves the mark from Ann's row to his.
        run.Execute("click PlayerRow(Clone)/Plates/open_photoalbum");
        Assert.False(ann[4].transform.Find("Mark").gameObject.activeSelf);
        Assert.True(bob[4].transform.Find("Mark").gameObject.activeSelf);
        run.Execute("click AchievementsCloseButton");
        Assert.Equal("scenes: MainMenu", run.Show().Split('\n')[0].Trim());
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void TheEncyclopediaShowsAChapterAndClosesBackToTheMenu()
    {
        CommandRunner run = LaunchTests.Launch(LaunchTests.NewDir());
        LaunchTests.ShowAtMenu(run);
        Run(run, "click ButtonEncyclopedia", "wait 1");
        string shown = run.Show();
        Assert.Contains("Enciclopedia/InfoPanel/Name: Wolf", shown);
        Assert.Contains("Enciclopedia/InfoPanel/Size: 1-1.6 m", shown);
        Assert.Contains("Enciclopedia/ListPanel/ListHolder/ListElement(Clone)/Name: Hedgehog", shown);
        // The bear's row, in inches and pounds.
        StateManager.instance.isMetric = false;
        GameObject.Find("ListHolder").transform.GetChild(3).GetComponent<Button>().onClick.Invoke();
        shown = run.Show();
        Assert.Contains("Enciclopedia/InfoPanel/Name: Brown bear", shown);
        Assert.Contains("Enciclopedia/InfoPanel/Weight: 220-880 lb", shown);
        run.Execute("click EnciclopediaCloseButton");
        Assert.Equal("scenes: MainMenu", run.Show().Split('\n')[0].Trim());
        Assert.Equal(1f, Time.timeScale);
    }
}
