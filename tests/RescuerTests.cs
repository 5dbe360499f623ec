using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class RescuerTests
{
    CommandRunner run;

    // Once the die waits for the current player, that player types a move; then the given clicks.
    GameManager Move(int steps, Func<GameManager, bool> until, params string[] clicks)
    {
        Until(run, DieSpins);
        Run(run, "click MoveField", "type MoveField +" + steps);
        GameManager g = Until(run, until);
        foreach (string click in clicks)
            run.Execute("click " + click);
        return g;
    }

    // Ann and Bob's game on the rescuer line, once it has a player to move.
    GameManager NewGame()
    {
        run = Play.NewGame(line: "ButtonRescuer");
        return Until(run, gm => gm.currentPlayer != null);
    }

    static bool Card(GameManager gm) { return gm.uiManager.card.gameObject.activeSelf; }

    [Fact]
    public void ASuperQuestionPaysTwoNutsAndABonusCellSpendsTheNutsItNeeds()
    {
        GameManager gm = NewGame();
        Player ann = gm.players[0];
        Move(3, Card, "RightAnswer");
        Move(8, g => g.currentPlayer == g.players[1] && g.players[1].waypoint.number == 8);
        Assert.Equal(new[] { WayPoint.BonusType.Nut, WayPoint.BonusType.Nut }, ann.backpack.stickers.ToArray());
        // Cell 10 needs two nuts: the choice opens over the backpack, which shows one slot per nut.
        Move(7, g => g.uiManager.secondLineBonusActionPanel.leftButton.gameObject.activeInHierarchy);
        Assert.Equal(2, gm.uiManager.backpack.innerStickers.Count(s => s.gameObject.activeSelf));
        run.Execute("click GiveNutsButton");
        Until(run, g => g.currentPlayer == g.players[1]);
        Assert.Empty(ann.backpack.stickers);
        Assert.Equal(Player.CurrentState.MovingLeft, ann.state);
    }

    [Fact]
    public void PastTheZooExitTooFewNutsShowThePenaltyCardWhoseTapAppliesIt()
    {
        GameManager gm = NewGame();
        Player ann = gm.players[0];
        Move(3, Card, "RightAnswer");
        Move(8, g => g.currentPlayer == g.players[1] && g.players[1].waypoint.number == 8);
        Move(4, g => g.uiManager.panelChance.gameObject.activeSelf, "ChancePanel");
        Move(10, g => g.players[1].waypoint.number == 18);
        // Cell 31 needs one nut, ten more past the zoo exit: two nuts are too few.
        Move(2, g => g.uiManager.secondLineBonusActionPanel.ChanceUI.gameObject.activeInHierarchy);
        Assert.Equal(31, ann.waypoint.number);
        Assert.Equal(2, ann.backpack.stickers.Count);
        Assert.False(gm.uiManager.secondLineBonusActionPanel.leftButton.gameObject.activeSelf);
        Assert.Contains("PenaltyText: " + Locale.GetLocalizedDialog("Bonus action penalty 11"), run.Show());
        run.Execute("click PenaltyCard");
        // Four cells back: the chance card of cell 27 comes up; the penalty card is gone.
        Until(run, g => g.uiManager.panelChance.gameObject.activeSelf);
        Assert.Equal(27, ann.waypoint.number);
        Assert.Equal(Locale.GetLocalizedDialog("Chance Loose2Nuts"), gm.uiManager.panelChance.message.text);
        Assert.False(gm.uiManager.secondLineBonusActionPanel.ChanceUI.gameObject.activeSelf);
    }

    [Fact]
    public void TheFinishOfTheRescuerLineCrownsTheWinnerWithoutThePhotoBooth()
    {
        GameManager gm = NewGame();
        Until(run, g => g.introPanel.activeSelf);
        Assert.True(GameObject.Find("IntroRescuer") != null && GameObject.Find("IntroExplorer") == null);
        Move(7, g => g.uiManager.panelChance.gameObject.activeSelf, "ChancePanel");
        Move(8, g => g.players[1].waypoint.number == 8);
        Move(12, g => g.uiManager.panelWinner.gameObject.activeSelf);
        run.Execute("wait 1");
        Assert.Contains("PanelWinner/WinnerName: Ann", run.Show());
        Assert.Equal("RescuerMusic", Camera.main.GetComponent<AudioSource>().clip.name);
        // No photo booth took the winner's pictures.
        Assert.Null(gm.uiManager.panelWinner.winImages[0].texture);
    }
}
