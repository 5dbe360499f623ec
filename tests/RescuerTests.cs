using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class RescuerTests
{
    CommandRunner run;

    // Waits (tapping achievements, as a player would) until done holds.
    GameManager Until(Func<GameManager, bool> done)
    {
        for (int i = 0; i < 900; i++)
        {
            GameManager gm = UnityEngine.Object.FindObjectOfType<GameManager>();
            if (gm != null && done(gm))
                return gm;
            foreach (string ok in new[] { "AchievementOkButton", "LevelOkButton" })
                if (GameObject.Find(ok) != null)
                    run.Execute("click " + ok);
            run.Execute("wait 0.1");
        }
        throw new TimeoutException();
    }

    // Once the die waits for the current player, that player types a move; then the given clicks.
    GameManager Move(int steps, Func<GameManager, bool> until, params string[] clicks)
    {
        Until(gm => gm.cubeGenerator.gameObject.activeInHierarchy && !gm.cubeGenerator.moveAllowed
            && gm.cubeGenerator.GetComponent<Collider>().enabled);
        run.Execute("click MoveField");
        run.Execute("type MoveField +" + steps);
        GameManager g = Until(until);
        foreach (string click in clicks)
            run.Execute("click " + click);
        return g;
    }

    // Ann and Bob, two humans, start a game on the rescuer line from the menu.
    GameManager NewGame()
    {
        run = LaunchTests.Launch(LaunchTests.NewDir());
        LaunchTests.ShowAtMenu(run);
        foreach (string c in new[] { "click ButtonPlay", "click ButtonNewGame", "click ButtonRescuer", "click Players2",
            "type Name1 Ann", "type Name2 Bob", "click ButtonStart" })
            run.Execute(c);
        return Until(gm => gm.currentPlayer != null);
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
        Until(g => g.currentPlayer == g.players[1]);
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
        Until(g => g.uiManager.panelChance.gameObject.activeSelf);
        Assert.Equal(27, ann.waypoint.number);
        Assert.Equal(Locale.GetLocalizedDialog("Chance Loose2Nuts"), gm.uiManager.panelChance.message.text);
        Assert.False(gm.uiManager.secondLineBonusActionPanel.ChanceUI.gameObject.activeSelf);
    }

    [Fact]
    public void TheFinishOfTheRescuerLineCrownsTheWinnerWithoutThePhotoBooth()
    {
        GameManager gm = NewGame();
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
