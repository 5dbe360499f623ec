/*
 * Walks the main menu from a fresh persistentDataPath, fills in the player plates and checks the
 * scene that follows and the rows written to db_v2.db. StartGame clicks in a fixed order: first
 * the number of players, then the avatars, then the names, and then Start. Each avatar in robots
 * gets two taps with waits between them, which move it from boy to computer.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class MenuTests
{
    // Launches on dir and walks the menu to the player plates of the given line (past the saved-game prompt if any).
    static CommandRunner AtPlates(string dir, string line)
    {
        CommandRunner run = AtMenu(dir);
        Run(run, "click ButtonPlay", "click ButtonNewGame", "click ButtonSavedNew", "click " + line, "wait 1");
        return run;
    }

    // One plate a name; the plates in robots (1-based) go boy -> girl -> computer; then Start.
    static void StartGame(CommandRunner run, string[] names, params int[] robots)
    {
        run.Execute("click Players" + names.Length);
        foreach (int r in robots)
            Run(run, "click Avatar" + r, "wait 1", "click Avatar" + r, "wait 1");
        for (int i = 0; i < names.Length; i++)
            run.Execute("type Name" + (i + 1) + " " + names[i]);
        run.Execute("click ButtonStart");
    }

    [Fact]
    public void NewGameForTwoHumansAndAComputerReachesTheGame()
    {
        string dir = NewDir();
        CommandRunner run = AtPlates(dir, "ButtonExplorer");
        // A tap on the difficulty turns the plate: its width shrinks to nothing and back.
        Run(run, "click Difficulty1", "wait 0.1");
        // Sampling eight frames catches the plate mid-turn, when its x scale drops below 0.3.
        Assert.True(Lowest(run, 8, () => GameObject.Find("Difficulty1").transform.localScale.x) < 0.3f);
        run.Execute("wait 0.5");
        // Boris's name is typed with a space before it.
        StartGame(run, new[] { "Anna", " Boris", "Robo" }, 3);
        run.Execute("wait 2");

        Assert.Contains("scenes: Game", run.Show());
        // The space typed before Boris is trimmed from the stored name.
        Assert.Equal("Boris", StateManager.instance.initPlayers[1].Playername);
        // Plates that were never tapped keep sex 0, and the computer plate stores 2.
        Assert.Equal("Anna:0 Boris:0 Robo:2", Sql(dir, "SELECT group_concat(namePlayer || ':' || sex, ' ') FROM player"));
        // The open game (endGame 0) holds the three new player ids, and typeGame 0 marks the
        // explorer line.
        Assert.Equal("1 2 3 0", Sql(dir, "SELECT playerIdOne || ' ' || playerIdTwo || ' ' || playerIdThree || ' ' || typeGame FROM game WHERE endGame=?", 0));
    }

    [Fact]
    public void AnEmptyNameStopsTheStartWithTheErrorBorder()
    {
        string dir = NewDir();
        CommandRunner run = AtPlates(dir, "ButtonExplorer");
        // The second name is empty and no avatar is tapped.
        StartGame(run, new[] { "Anna", "" });
        run.Execute("wait 4");

        Assert.Contains("scenes: MainMenu", run.Show());
        Assert.NotNull(GameObject.Find("Error2"));
        Assert.Null(GameObject.Find("Error1"));
        // A failed start writes no game row.
        Assert.Equal("0", Sql(dir, "SELECT COUNT(*) FROM game"));
    }

    [Fact]
    public void ContinueAfterQuittingMidGameBringsBackPlayersLineAndTurn()
    {
        string dir = NewDir();
        CommandRunner run = AtPlates(dir, "ButtonRescuer");
        // Plates 1 and 2 become computers, so Robo and Bot play themselves and Anna is the only
        // human.
        StartGame(run, new[] { "Robo", "Bot", "Anna" }, 1, 2);
        // Both computers land on a chance card, which closes by itself; the game then waits for Anna.
        StateManager.instance.seedRand = new Die(2);
        Run(run, "wait 10", "click IntroOkButton", "wait 60");
        string turn = Sql(dir, "SELECT turnPlayer FROM game WHERE endGame=?", 0);
        // Turn 2 is index 2 of Robo, Bot and Anna, which is Anna's turn.
        Assert.Equal("2", turn);

        // Launching again on the same directory acts as a restart of the app on the same device.
        run = AtMenu(dir);
        Run(run, "click ButtonPlay", "click ButtonContinue", "wait 1");

        Assert.Contains("scenes: Game", run.Show());
        // The rescuer line is restored as the second line.
        Assert.True(StateManager.instance.isSecondLine);
        Assert.Equal(turn, StateManager.instance.playerQueueNumber.ToString());
        Assert.Equal("Robo Bot Anna", string.Join(" ", StateManager.instance.initPlayers.Select(p => p.Playername)));
        Assert.Equal("False False True", string.Join(" ", StateManager.instance.initPlayers.Select(p => p.ishuman)));
    }

    [Fact]
    public void SecondLaunchPrefillsThePlatesWithTheLastGroup()
    {
        string dir = NewDir();
        StartGame(AtPlates(dir, "ButtonExplorer"), new[] { "Anna", "Boris", "Robo" }, 3);

        // A second launch on the same directory reads the group that the first launch started
        // with.
        CommandRunner again = AtPlates(dir, "ButtonExplorer");
        again.Execute("click Players3");
        string shown = again.Show();

        Assert.Contains("Plate1/Name1 [input]: Anna", shown);
        Assert.Contains("Plate2/Name2 [input]: Boris", shown);
        Assert.Contains("Plate3/Name3 [input]: Robo", shown);
        Assert.Contains("Plate1/NameList1 [dropdown]: Anna", shown);
        // The third plate keeps the computer avatar chosen last time.
        Assert.Equal(PlayerStateUI.PlayerStateEnum.Robot, GameObject.Find("Avatar3").GetComponent<PlayerStateUI>().myState);
    }
}
