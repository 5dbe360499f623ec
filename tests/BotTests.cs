using System;
using UnityEngine;
using Xunit;

public class BotTests
{
    // A die that shows the given faces in turn, then the last one (Cube reads seedRand.Next(99, 601) / 100).
    class Die : System.Random
    {
        readonly int[] faces;
        int thrown;
        public Die(params int[] faces) { this.faces = faces; }
        public override int Next(int min, int max) { return faces[Math.Min(thrown++, faces.Length - 1)] * 100; }
    }

    static GameManager Until(CommandRunner run, Func<GameManager, bool> done)
    {
        for (int i = 0; i < 900; i++)
        {
            GameManager gm = UnityEngine.Object.FindObjectOfType<GameManager>();
            if (gm != null && gm.currentPlayer != null && done(gm))
                return gm;
            if (GameObject.Find("AchievementOkButton") != null)   // Ann's pop-ups wait for her tap
                run.Execute("click AchievementOkButton");
            run.Execute("wait 0.1");
        }
        throw new TimeoutException();
    }

    // The human player's die spins and waits for her tap.
    static bool AnnsDie(GameManager gm)
    {
        return gm.currentPlayer.ishuman && !gm.cubeGenerator.moveAllowed && gm.cubeGenerator.GetComponent<Collider>().enabled;
    }

    // Ann and Robo (his plate's avatar clicked to the computer: boy, girl, computer) start a main-line game;
    // Ann types a move to the empty cell 8, then the bot's turn begins and it throws roboFace.
    static GameManager AnnThenRobo(CommandRunner run, int roboFace)
    {
        LaunchTests.ShowAtMenu(run);
        StateManager.instance.seedRand = new Die(1, roboFace);
        foreach (string command in new[] { "click ButtonPlay", "click ButtonNewGame", "click ButtonExplorer", "click Players2",
            "type Name1 Ann", "type Name2 Robo", "click Avatar2", "wait 1", "click Avatar2", "wait 1", "click ButtonStart" })
            run.Execute(command);
        Until(run, AnnsDie);
        run.Execute("click MoveField");
        run.Execute("type MoveField +8");
        return Until(run, gm => !gm.currentPlayer.ishuman);
    }

    [Fact]
    public void ABotThrowsAnswersItsQuestionAndItsAnswerWaitsForATap()
    {
        string dir = LaunchTests.NewDir();
        CommandRunner run = LaunchTests.Launch(dir);
        GameManager gm = AnnThenRobo(run, 1);
        Player robo = gm.currentPlayer;
        CardUI card = gm.uiManager.card;
        // Its die stops by itself; the card of cell 1 opens and the bot presses an answer.
        Until(run, g => card.correctStripe.gameObject.activeInHierarchy);
        Assert.Equal(1, robo.waypoint.number);
        Assert.Equal(robo.playerIdDB.ToString(), LaunchTests.Sql(dir, "SELECT idPlayer FROM playerAnswer"));
        run.Execute("wait 5");
        Assert.Same(robo, gm.currentPlayer);
        Assert.True(card.gameObject.activeSelf);
        Assert.True(gm.botManager.botUIBlocker.activeSelf && gm.botManager.botUIInGameBlocker.activeSelf);
        run.Execute("click BotBlocker");
        Until(run, AnnsDie);
        Assert.False(card.gameObject.activeSelf);
        Assert.False(gm.botManager.botUIBlocker.activeSelf);
        // A right answer pays a sticker, a wrong one nothing.
        Assert.Equal(LaunchTests.Sql(dir, "SELECT isCorrect FROM playerAnswer"), robo.backpack.stickers.Count.ToString());
    }

    [Fact]
    public void ABotClosesItsChanceCardAfterTwoSecondsAndPassesTheTurn()
    {
        CommandRunner run = LaunchTests.Launch(LaunchTests.NewDir());
        GameManager gm = AnnThenRobo(run, 2);
        Player robo = gm.currentPlayer;
        Until(run, g => g.uiManager.panelChance.gameObject.activeSelf);
        Assert.Equal(2, robo.waypoint.number);
        run.Execute("wait 1.5");
        Assert.True(gm.uiManager.panelChance.gameObject.activeSelf);
        Until(run, AnnsDie);
        Assert.False(gm.uiManager.panelChance.gameObject.activeSelf);
        Assert.Single(robo.backpack.stickers);   // cell 2's card: GetBonus
    }

    [Fact]
    public void ABotThatCompletesItsAlbumClosesTheAlbumItOpensAndPassesTheTurn()
    {
        CommandRunner run = LaunchTests.Launch(LaunchTests.NewDir());
        GameManager gm = AnnThenRobo(run, 3);
        Player robo = gm.currentPlayer;
        // Robo holds every animal but the fox, whose photo cell 3 gives.
        foreach (PhotoCard.ImageContent animal in Enum.GetValues(typeof(PhotoCard.ImageContent)))
            if (animal != PhotoCard.ImageContent.Fox)
                robo.album.AddPhoto(gm.uiManager.defaultPhotos[(int)animal], animal);
        Until(run, g => g.uiManager.photoalbum.gameObject.activeSelf);
        Assert.True(robo.zooShown);
        Until(run, AnnsDie);
        Assert.False(gm.uiManager.photoalbum.gameObject.activeSelf);
    }
}
