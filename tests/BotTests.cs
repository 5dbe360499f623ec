using System;
using UnityEngine;
using Xunit;
using static Play;

public class BotTests
{
    // The human player's die spins and waits for her tap.
    static bool AnnsDie(GameManager gm)
    {
        return gm.currentPlayer != null && gm.currentPlayer.ishuman && !gm.cubeGenerator.moveAllowed && gm.cubeGenerator.GetComponent<Collider>().enabled;
    }

    // From the menu, Ann and Robo (his plate's avatar clicked to the computer: boy, girl, computer) start a main-line game;
    // Ann types a move to the empty cell 8, then the bot's turn begins and it throws roboFace.
    static GameManager AnnThenRobo(CommandRunner run, int roboFace)
    {
        StateManager.instance.seedRand = new Die(1, roboFace);
        Run(run, "click ButtonPlay", "click ButtonNewGame", "click ButtonExplorer", "click Players2",
            "type Name1 Ann", "type Name2 Robo", "click Avatar2", "wait 1", "click Avatar2", "wait 1", "click ButtonStart");
        Until(run, AnnsDie);
        Run(run, "click MoveField", "type MoveField +8");
        return Until(run, gm => !gm.currentPlayer.ishuman);
    }

    [Fact]
    public void ABotThrowsAnswersItsQuestionAndItsAnswerWaitsForATap()
    {
        string dir = NewDir();
        CommandRunner run = AtMenu(dir);
        GameManager gm = AnnThenRobo(run, 1);
        Player robo = gm.currentPlayer;
        CardUI card = gm.uiManager.card;
        // Its die stops by itself; the card of cell 1 opens and the bot presses an answer.
        Until(run, g => card.correctStripe.gameObject.activeInHierarchy);
        Assert.Equal(1, robo.waypoint.number);
        Assert.Equal(robo.playerIdDB.ToString(), Sql(dir, "SELECT idPlayer FROM playerAnswer"));
        run.Execute("wait 5");
        Assert.Same(robo, gm.currentPlayer);
        Assert.True(card.gameObject.activeSelf);
        Assert.True(gm.botManager.botUIBlocker.activeSelf && gm.botManager.botUIInGameBlocker.activeSelf);
        run.Execute("click BotBlocker");
        Until(run, AnnsDie);
        Assert.False(card.gameObject.activeSelf);
        Assert.False(gm.botManager.botUIBlocker.activeSelf);
        // A right answer pays a sticker, a wrong one nothing.
        Assert.Equal(Sql(dir, "SELECT isCorrect FROM playerAnswer"), robo.backpack.stickers.Count.ToString());
    }

    [Fact]
    public void ABotClosesItsChanceCardAfterTwoSecondsAndPassesTheTurn()
    {
        CommandRunner run = AtMenu();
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
        CommandRunner run = AtMenu();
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
