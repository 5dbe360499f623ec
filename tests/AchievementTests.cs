/*
 * Drives whole games and the main menu through a CommandRunner with the static Play helpers, then
 * checks what the screens show, the saved data and Time.timeScale. AnnsTurn and AnswerRight build
 * the common opening (intro closed, a one-cell move, a right answer), and Loaded tells whether an
 * achievement or level scene is open. The tests cover: a first achievement and its saved count
 * across two games; three achievements that raise the level and its stars; the menu's list of
 * stored players; and the encyclopedia.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Play;

public class AchievementTests
{
    /// <summary>
    /// Treats a scene as open only while GetSceneByName gives it a non-null name. The tests use
    /// this both to wait for SingleAchievement or LevelGot to appear and to check that they closed.
    /// </summary>
    static bool Loaded(string scene)
    {
        return SceneManager.GetSceneByName(scene).name != null;
    }

    // Ann and Bob's new game (Play.NewGame) at Ann's turn, the intro closed.
    static GameManager AnnsTurn(CommandRunner run)
    {
        // Waits until the intro panel is up and the die's collider is enabled, so the game is
        // ready for Ann's throw before the intro is closed. It returns the GameManager that Until
        // hands back.
        GameManager gm = Until(run, g => g.introPanel.activeSelf && g.cubeGenerator.GetComponent<Collider>().enabled, tap: false);
        run.Execute("click IntroOkButton");
        return gm;
    }

    // Ann steps onto the question cell 1 and answers right; a first right answer shows its achievement.
    static void AnswerRight(CommandRunner run, bool first = true)
    {
        // Ann's one-cell move is typed into MoveField after clicking it, which puts her on the
        // question cell 1.
        Run(run, "click MoveField", "type MoveField +1");
        // The answer is clicked only once the card's OK button is both active in the hierarchy and
        // enabled.
        Until(run, g => g.uiManager.card.okButton.gameObject.activeInHierarchy && g.uiManager.card.okButton.enabled, tap: false);
        run.Execute("click RightAnswer");
        // With first false, no achievement scene is awaited, since the answer is not her first.
        if (first)
            Until(run, g => Loaded("SingleAchievement"), tap: false);
        run.Execute("wait 2");
    }

    [Fact]
    public void AFirstRightAnswerShowsItsAchievementAndClosingItGoesOn()
    {
        // The directory is kept so that the second game, opened from the menu on the same
        // directory, finds Ann's saved achievement file.
        string dir = NewDir();
        CommandRunner run = NewGame(dir);
        GameManager gm = AnnsTurn(run);
        AnswerRight(run);
        string shown = run.Show();
        Assert.Contains("SingleAchievement/PanelAchievements/PlayerName: Ann", shown);
        Assert.Contains("SingleAchievement/PanelAchievements/AchievementText: Answer your first question right", shown);
        Assert.True(GameObject.Find("Medal1").activeSelf);
        run.Execute("click AchievementOkButton");
        // After the achievement is closed, the turn must pass to Bob with his die ready, the scene
        // must be gone and timeScale must be back at 1.
        Until(run, g => g.currentPlayer.Playername == "Bob" && g.cubeGenerator.GetComponent<Collider>().enabled, tap: false);
        Assert.False(Loaded("SingleAchievement"));
        Assert.Equal(1f, Time.timeScale);
        Assert.True(gm.players[0].achievement.gotAchievements[(int)AchievementManager.AchiementsType.Answer1]);
        // Her right answer in a new game (the first one saved) counts on from the first in her file.
        run = AtMenu(dir);
        Run(run, "click ButtonPlay", "click ButtonNewGame", "click ButtonSavedNew", "click ButtonExplorer",
            "type Name1 Ann", "type Name2 Bob", "click ButtonStart");
        AnnsTurn(run);
        AnswerRight(run, first: false);
        run.Execute("wait 1");
        // gm still belongs to the first game, so its playerIdDB names the file. The check
        // therefore also requires Ann to keep the same id in the second game, where her count
        // reaches 2: one from each game.
        Assert.Contains("\"answerCount\":2", System.IO.File.ReadAllText(System.IO.Path.Combine(dir, gm.players[0].playerIdDB + "_achievements.txt")));
    }

    [Fact]
    public void AThirdAchievementShowsTheLevelAndThePlateItsStars()
    {
        CommandRunner run = NewGame();
        GameManager gm = AnnsTurn(run);
        // The backpack and the album, each opened and closed, then a right answer.
        foreach (string panel in new[] { "Backpack", "Album" })
        {
            // Opening a panel from Ann's plate and closing it earns that panel's achievement,
            // which is shown in SingleAchievement.
            Run(run, "click Plate0/" + panel + "Button", "click " + panel + "CloseButton");
            Until(run, g => Loaded("SingleAchievement"), tap: false);
            // The backpack's is tapped in the frame its reveal would pause the game (11 frames after
            // the medal shows; a tap is two), the album's once shown.
            if (panel == "Backpack")
            {
                // Zero-length waits step one frame at a time until exactly one medal is active.
                // The 9 more frames below plus the tap's two make the 11 frames after the medal
                // shows.
                while (UnityEngine.Object.FindObjectOfType<ShowSingleAchievement>().medals.Count(m => m.activeSelf) != 1)
                    run.Execute("wait 0");
                for (int frame = 0; frame < 9; frame++)
                    run.Execute("wait 0");
            }
            else
                run.Execute("wait 2");
            run.Execute("click AchievementOkButton");
            Assert.Equal(1f, Time.timeScale);
            // Two achievements give no level. The third, the right answer below, is the one that
            // brings LevelGot.
            Assert.False(Loaded("LevelGot"));
        }
        AnswerRight(run);
        run.Execute("click AchievementOkButton");
        Until(run, g => Loaded("LevelGot"), tap: false);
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
        string dir = NewDir();
        CommandRunner run = AtMenu(dir);
        // Bob is inserted before Ann, so the loop below takes id 1 as Bob and id 2 as Ann, and
        // only Ann gets the Album flag.
        Sql(dir, "INSERT INTO player (namePlayer) VALUES (?), (?)", "Bob", "Ann");
        foreach (int id in new[] { 1, 2 })
        {
            AchievementManager.Achievement a = new AchievementManager.Achievement { idDbPlayer = id, playerName = id == 1 ? "Bob" : "Ann" };
            a.gotAchievements[(int)AchievementManager.AchiementsType.Album] = id == 2;
            AchievementManager.instance.SaveAchievement(a);
        }
        Run(run, "click ButtonAchievements", "wait 1", "click PlayerRow/Plates/open_photoalbum");
        string shown = run.Show();
        // The carriage returns are removed and the number must end its line, so "PlayerNumber: 1"
        // cannot match 10 or 12. Ann comes first although she was stored second.
        Assert.Contains("Achievements/List/PlayerRow/PlayerNumber: 1\n", shown.Replace("\r", ""));
        Assert.Contains("Achievements/List/PlayerRow/PlayerName: Ann", shown);
        Assert.Contains("Achievements/List/PlayerRow(Clone)/PlayerName: Bob", shown);
        Assert.Contains("Achievements/Description: Open your photo album", shown);
        Image[] ann = GameObject.Find("PlayerRow").GetComponent<SingleAchievementUI>().achivementPlates;
        Image[] bob = GameObject.Find("PlayerRow(Clone)").GetComponent<SingleAchievementUI>().achivementPlates;
        // Of Ann's 27 plates, only index 4, her one earned achievement, is at full alpha. Bob,
        // with none earned, has no plate at full alpha.
        Assert.Equal(new[] { 4 }, Enumerable.Range(0, 27).Where(i => ann[i].color.a == 1f));
        Assert.DoesNotContain(bob, plate => plate.color.a == 1f);
        // A tap on Bob's plate moves the mark from Ann's row to his.
        run.Execute("click PlayerRow(Clone)/Plates/open_photoalbum");
        Assert.False(ann[4].transform.Find("Mark").gameObject.activeSelf);
        Assert.True(bob[4].transform.Find("Mark").gameObject.activeSelf);
        run.Execute("click AchievementsCloseButton");
        // The first line of Show lists the loaded scenes. Once the screen is closed, only MainMenu
        // is left.
        Assert.Equal("scenes: MainMenu", run.Show().Split('\n')[0].Trim());
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void TheEncyclopediaShowsAChapterAndClosesBackToTheMenu()
    {
        CommandRunner run = AtMenu();
        Run(run, "click ButtonEncyclopedia", "wait 1");
        string shown = run.Show();
        Assert.Contains("Enciclopedia/InfoPanel/Name: Wolf", shown);
        Assert.Contains("Enciclopedia/InfoPanel/Size: 1-1.6 m", shown);
        Assert.Contains("Enciclopedia/ListPanel/ListHolder/ListElement(Clone)/Name: Hedgehog", shown);
        // The bear's row; the units switch shows it in inches and pounds, and again in metric units.
        Run(run, "click ListHolder/ListElement(Clone)#4", "click UnitsButton");
        shown = run.Show();
        Assert.Contains("Enciclopedia/InfoPanel/Name: Brown bear", shown);
        Assert.Contains("Enciclopedia/InfoPanel/Weight: 220-880 lb", shown);
        run.Execute("click UnitsButton");
        Assert.Contains("Enciclopedia/InfoPanel/Weight: 100-400 kg", run.Show());
        run.Execute("click EnciclopediaCloseButton");
        Assert.Equal("scenes: MainMenu", run.Show().Split('\n')[0].Trim());
        Assert.Equal(1f, Time.timeScale);
    }
}
