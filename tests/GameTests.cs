using System;
using UnityEngine;
using Xunit;

public class GameTests
{
    // A die that shows the given faces in turn, then the last one (Cube reads seedRand.Next(99, 601) / 100).
    class Die : System.Random
    {
        readonly int[] faces;
        int thrown;
        public Die(params int[] faces) { this.faces = faces; }
        public override int Next(int min, int max) { return faces[Math.Min(thrown++, faces.Length - 1)] * 100; }
    }

    static void Run(CommandRunner run, params string[] commands)
    {
        foreach (string command in commands)
            run.Execute(command);
    }

    static GameManager Until(CommandRunner run, Func<GameManager, bool> done)
    {
        for (int i = 0; i < 900; i++)
        {
            GameManager gm = UnityEngine.Object.FindObjectOfType<GameManager>();
            if (gm != null && done(gm))
                return gm;
            // An achievement on the way waits for its tap, as a player gives it.
            foreach (string ok in new[] { "AchievementOkButton", "LevelOkButton" })
                if (GameObject.Find(ok) != null)
                    run.Execute("click " + ok);
            run.Execute("wait 0.1");
        }
        throw new TimeoutException();
    }

    // The die spins and waits for a tap.
    static GameManager WaitForDie(CommandRunner run)
    {
        return Until(run, gm => gm.cubeGenerator.gameObject.activeInHierarchy && !gm.cubeGenerator.moveAllowed
            && gm.cubeGenerator.GetComponent<Collider>().enabled);
    }

    // Ann and Bob, two humans, start a game on the main line from the menu.
    static CommandRunner NewGame(string dir, params int[] faces)
    {
        CommandRunner run = LaunchTests.Launch(dir);
        LaunchTests.ShowAtMenu(run);
        StateManager.instance.seedRand = new Die(faces);
        Run(run, "click ButtonPlay", "click ButtonNewGame", "click ButtonExplorer", "click Players2",
            "type Name1 Ann", "type Name2 Bob", "click ButtonStart");
        return run;
    }

    [Fact]
    public void ATurnThrowsTheDieHopsTheTokenRunsTheCellAndPassesOn()
    {
        CommandRunner run = NewGame(LaunchTests.NewDir(), 3, 1, 5, 2);
        GameManager gm = WaitForDie(run);
        Player ann = gm.players[0], bob = gm.players[1];
        Assert.True(gm.introPanel.activeSelf);
        Assert.Same(ann, gm.currentPlayer);
        Run(run, "click IntroOkButton", "click Cube");
        WaitForDie(run);
        // A 3: cell 3 gives the fox's photo, and the turn passes.
        Assert.Equal(3, ann.waypoint.number);
        Assert.Equal(PhotoCard.ImageContent.Fox, Assert.Single(ann.album.photocards).imagecontent);
        Assert.Same(bob, gm.currentPlayer);
        Run(run, "click MoveField", "type MoveField +12");
        Until(run, g => g.uiManager.panelChance.gameObject.activeSelf);
        Run(run, "click ChancePanel");
        WaitForDie(run);
        Assert.Equal(Player.CurrentState.Sleeping, bob.state);
        Run(run, "click Cube");
        WaitForDie(run);
        // A 5 to the empty cell 8; sleeping Bob misses his turn, so Ann throws again.
        Assert.Equal(8, ann.waypoint.number);
        Assert.Same(ann, gm.currentPlayer);
        Assert.Equal(Player.CurrentState.Waiting, bob.state);
        Assert.Equal(12, bob.waypoint.number);
    }

    [Fact]
    public void ContinuePutsTheTokensBackWithTheSamePlayerToMove()
    {
        CommandRunner run = NewGame(LaunchTests.NewDir(), 3);
        WaitForDie(run);
        Run(run, "click Cube");
        WaitForDie(run);
        Run(run, "key Escape", "click LeaveButton");
        LaunchTests.ShowAtMenu(run);
        Run(run, "click ButtonPlay", "click ButtonContinue");
        GameManager gm = WaitForDie(run);
        Player ann = gm.players[0];
        Assert.Equal("Bob", gm.currentPlayer.Playername);
        Assert.Equal(3, ann.waypoint.number);
        Assert.Equal(ann.waypoint.place.x, ann.fishka.parent.position.x, 3);
        Assert.Equal(0, gm.players[1].waypoint.number);
        Assert.Equal(PhotoCard.ImageContent.Fox, Assert.Single(ann.album.photocards).imagecontent);
    }

    [Fact]
    public void TheFirstOnTheLastCellWinsAndTheDatabaseKeepsTheWinner()
    {
        string dir = LaunchTests.NewDir();
        CommandRunner run = NewGame(dir, 3);
        GameManager gm = WaitForDie(run);
        // Ann types a 7: the chance card's ladder takes her to cell 29; Bob throws a 3.
        Run(run, "click MoveField", "type MoveField +7");
        Until(run, g => g.uiManager.panelChance.gameObject.activeSelf);
        Run(run, "click ChancePanel");
        WaitForDie(run);
        Run(run, "click Cube");
        WaitForDie(run);
        Assert.Equal(29, gm.players[0].waypoint.number);
        Run(run, "click MoveField", "type MoveField +12");
        Until(run, g => g.uiManager.panelWinner.gameObject.activeSelf);
        run.Execute("wait 1");
        Assert.Contains("PanelWinner/WinnerName: Ann", run.Show());
        Assert.Equal(gm.players[0].playerIdDB.ToString(), LaunchTests.Sql(dir, "SELECT winnerPlayerId FROM game WHERE endGame=1"));
        Assert.True(gm.uiManager.buttonSettings.homeButton.activeInHierarchy);
        Assert.False(gm.uiManager.dockCamButton.gameObject.activeSelf);
        Assert.NotNull(gm.uiManager.panelWinner.winImages[2].texture);
    }
}
