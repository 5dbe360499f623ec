/*
 * Plays two-player games on the explorer line through the menu-driven runner. Each test sets
 * StateManager.instance.seedRand before the first throw so that die results are fixed. It then
 * clicks or types moves and polls with Until for a game state before asserting on players, panels,
 * the token transform or the database. A move typed into MoveField replaces a throw, so a test can
 * reach a distant cell in one turn.
 */
using Xunit;
using static Play;

public class GameTests
{
    [Fact]
    public void ATurnThrowsTheDieHopsTheTokenRunsTheCellAndPassesOn()
    {
        CommandRunner run = NewGame();
        // Faces are used in order and the last one repeats: Ann's first throw shows 3, and her
        // later throw of 5 takes her from cell 3 to cell 8.
        StateManager.instance.seedRand = new Die(3, 1, 5, 2);
        GameManager gm = Until(run, DieSpins);
        Player ann = gm.players[0], bob = gm.players[1];
        Assert.True(gm.introPanel.activeSelf);
        Assert.True(UnityEngine.GameObject.Find("IntroExplorer") != null && UnityEngine.GameObject.Find("IntroRescuer") == null);
        Assert.Same(ann, gm.currentPlayer);
        // IntroOkButton must close the intro before the click on Cube throws the die.
        Run(run, "click IntroOkButton", "click Cube");
        // Bob's move, typed as the turn passes (before his die spins), is made in place of his die.
        Until(run, g => ann.waypoint.number == 3 && !DieSpins(g));
        Run(run, "click MoveField", "type MoveField +12");
        Until(run, g => g.uiManager.panelChance.gameObject.activeSelf);
        // A 3: cell 3 gives the fox's photo, and the turn passes.
        Assert.Equal(3, ann.waypoint.number);
        Assert.Equal(PhotoCard.ImageContent.Fox, Assert.Single(ann.album.photocards).imagecontent);
        Assert.Same(bob, gm.currentPlayer);
        Run(run, "click ChancePanel");
        Until(run, DieSpins);
        // Closing Bob's chance card on cell 12 leaves him Sleeping, so the next click on Cube is
        // Ann's throw.
        Assert.Equal(Player.CurrentState.Sleeping, bob.state);
        Run(run, "click Cube");
        Until(run, DieSpins);
        // A 5 to the empty cell 8; sleeping Bob misses his turn, so Ann throws again.
        Assert.Equal(8, ann.waypoint.number);
        Assert.Same(ann, gm.currentPlayer);
        Assert.Equal(Player.CurrentState.Waiting, bob.state);
        // Bob is still on the cell 12 that his typed +12 reached, because he slept through his
        // turn.
        Assert.Equal(12, bob.waypoint.number);
    }

    [Fact]
    public void ContinuePutsTheTokensBackWithTheSamePlayerToMove()
    {
        CommandRunner run = NewGame();
        // Every throw shows 3, so Ann's single throw ends on cell 3 and the turn passes to Bob
        // before the game is left.
        StateManager.instance.seedRand = new Die(3);
        Until(run, DieSpins);
        Run(run, "click Cube");
        Until(run, DieSpins);
        Run(run, "key Escape", "click LeaveButton");
        ShowAtMenu(run);
        Run(run, "click ButtonPlay", "click ButtonContinue");
        GameManager gm = Until(run, DieSpins);
        Player ann = gm.players[0];
        Assert.Equal("Bob", gm.currentPlayer.Playername);
        Assert.Equal(3, ann.waypoint.number);
        // The token's parent x matches the restored waypoint's x to three decimal places.
        Assert.Equal(ann.waypoint.place.x, ann.fishka.parent.position.x, 3);
        // Bob never moved before the game was left, so he is restored on cell 0.
        Assert.Equal(0, gm.players[1].waypoint.number);
        Assert.Equal(PhotoCard.ImageContent.Fox, Assert.Single(ann.album.photocards).imagecontent);
    }

    [Fact]
    public void TheFirstOnTheLastCellWinsAndTheDatabaseKeepsTheWinner()
    {
        // A directory of its own lets Sql read this game's database after the win.
        string dir = NewDir();
        CommandRunner run = NewGame(dir);
        StateManager.instance.seedRand = new Die(3);
        GameManager gm = Until(run, DieSpins);
        gm.players[0].achievement.winCount = 2;   // as after two earlier wins
        // Ann types a 7: the chance card's ladder takes her to cell 29; Bob throws a 3.
        Run(run, "click MoveField", "type MoveField +7");
        Until(run, g => g.uiManager.panelChance.gameObject.activeSelf);
        Run(run, "click ChancePanel");
        Until(run, DieSpins);
        Run(run, "click Cube");
        Until(run, DieSpins);
        Assert.Equal(29, gm.players[0].waypoint.number);
        Run(run, "click MoveField", "type MoveField +12");
        Until(run, g => g.uiManager.panelWinner.gameObject.activeSelf);
        // The wait lets the winner panel fill in before Show reads it.
        run.Execute("wait 1");
        Assert.Contains("PanelWinner/WinnerName: Ann", run.Show());
        // The finished game's row (endGame 1) stores Ann's database id as the winner.
        Assert.Equal(gm.players[0].playerIdDB.ToString(), Sql(dir, "SELECT winnerPlayerId FROM game WHERE endGame=?", 1));
        Assert.True(gm.uiManager.buttonSettings.homeButton.activeInHierarchy);
        Assert.False(gm.uiManager.dockCamButton.gameObject.activeSelf);
        Assert.NotNull(gm.uiManager.panelWinner.winImages[2].texture);
        // The two earlier wins plus this one earn Win3.
        Assert.True(gm.players[0].achievement.gotAchievements[(int)AchievementManager.AchiementsType.Win3]);
        // The last hop faced along the line to the finish cell; the winner then turned round.
        int last = gm.field.pl.linePoints.Count - 1;
        UnityEngine.Vector3 lastHop = gm.field.wayPoints[last].place - gm.field.wayPoints[last - 1].place;
        // A dot product below -0.99 means the token faces almost exactly against the last hop.
        Assert.True(UnityEngine.Vector3.Dot(gm.players[0].fishka.forward, lastHop.normalized) < -0.99f);
    }
}
