using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class QuestionTests
{
    static GameManager Until(CommandRunner run, Func<GameManager, bool> done)
    {
        for (int i = 0; i < 900; i++)
        {
            GameManager gm = UnityEngine.Object.FindObjectOfType<GameManager>();
            if (gm != null && done(gm))
                return gm;
            // An achievement on the way waits for its tap, as a player gives it.
            if (GameObject.Find("AchievementOkButton") != null)
                run.Execute("click AchievementOkButton");
            run.Execute("wait 0.1");
        }
        throw new TimeoutException();
    }

    // Ann and Bob start a game from the menu; Ann types her move onto a question cell and the card fades in.
    static CommandRunner AnnOnAQuestion(string dir, string line = "ButtonExplorer", int steps = 1)
    {
        CommandRunner run = LaunchTests.Launch(dir);
        LaunchTests.ShowAtMenu(run);
        foreach (string c in new[] { "click ButtonPlay", "click ButtonNewGame", "click " + line, "click Players2",
            "type Name1 Ann", "type Name2 Bob", "click ButtonStart" })
            run.Execute(c);
        Until(run, gm => gm.cubeGenerator.gameObject.activeInHierarchy && gm.cubeGenerator.GetComponent<Collider>().enabled);
        run.Execute("click MoveField");
        run.Execute("type MoveField +" + steps);
        Until(run, gm => gm.uiManager.card.gameObject.activeSelf && gm.uiManager.card.GetComponent<CanvasGroup>().alpha >= 1);
        return run;
    }

    static string Answer(string dir, string column)
    {
        return LaunchTests.Sql(dir, "SELECT group_concat(idQuestion || ':' || idPlayer || ':' || idGame || ':' || " + column + ", ' ') FROM playerAnswer");
    }

    [Fact]
    public void ARightAnswerIsRecordedAndPaysABonusStickerIntoTheBackpack()
    {
        string dir = LaunchTests.NewDir();
        CommandRunner run = AnnOnAQuestion(dir);
        GameManager gm = UnityEngine.Object.FindObjectOfType<GameManager>();
        Player ann = gm.currentPlayer;
        CardUI card = gm.uiManager.card;
        Assert.Contains("CardPanel/QuestionText: " + card.questionText.text, run.Show());
        Assert.Contains("RightAnswer/Text: " + card.okButtonText.text, run.Show());
        run.Execute("click RightAnswer");
        Assert.Equal(card.idQuestion + ":" + ann.playerIdDB + ":" + gm.idGame + ":1", Answer(dir, "isCorrect"));
        Assert.True(card.correctStripe.gameObject.activeSelf);
        Until(run, g => g.currentPlayer != ann);
        Assert.Single(ann.backpack.stickers);
        Assert.False(card.gameObject.activeSelf);
        Assert.Equal("1", gm.uiManager.inGamePlayersPanel.fisrtPlates[0].backSackNumber.text);
        Assert.Equal(1, ann.achievement.answerCount);
    }

    [Fact]
    public void AWrongAnswerIsRecordedShowsTheRightOneAndTheCloseButtonPassesTheTurn()
    {
        string dir = LaunchTests.NewDir();
        CommandRunner run = AnnOnAQuestion(dir);
        GameManager gm = UnityEngine.Object.FindObjectOfType<GameManager>();
        Player ann = gm.currentPlayer;
        CardUI card = gm.uiManager.card;
        run.Execute("click WrongAnswer2");
        run.Execute("click RightAnswer");   // one answer a card
        Assert.Equal(card.idQuestion + ":" + ann.playerIdDB + ":" + gm.idGame + ":0:1", Answer(dir, "isCorrect || ':' || isIncorrectTwo"));
        Assert.True(card.correctStripe.gameObject.activeSelf);
        run.Execute("wait 2");
        Assert.Same(ann, gm.currentPlayer);
        Assert.Empty(ann.backpack.stickers);
        run.Execute("click CardCloseButton");
        Until(run, g => g.currentPlayer != ann);
        Assert.False(card.gameObject.activeSelf);
    }

    [Fact]
    public void TheSoundButtonsSpeakTheirTextsMarkTheQuestionReadAndAnotherClickStopsTheSpeech()
    {
        CommandRunner run = AnnOnAQuestion(LaunchTests.NewDir());
        CardUI card = UnityEngine.Object.FindObjectOfType<GameManager>().uiManager.card;
        TextWriter err = Console.Error;
        StringWriter log = new StringWriter();
        Console.SetError(log);
        try
        {
            foreach (string c in new[] { "click QuestionSound", "click RightAnswer/Sound", "click WrongAnswer2" })
                run.Execute(c);
        }
        finally { Console.SetError(err); }
        string said = log.ToString();
        Assert.Contains("TTS: " + card.questionText.text, said);
        Assert.Contains("TTS: " + card.okButtonText.text, said);
        Assert.Contains("questions_correct=False, questions_read=True}", said);
        // AudioManager stops the speech on the answer's click only.
        Assert.True(said.IndexOf("me no readme") > said.LastIndexOf("TTS: "));
    }

    [Fact]
    public void OnTheSecondLineAWrongSuperQuestionCostsTwoNuts()
    {
        CommandRunner run = AnnOnAQuestion(LaunchTests.NewDir(), "ButtonRescuer", 3);
        GameManager gm = UnityEngine.Object.FindObjectOfType<GameManager>();
        Player ann = gm.currentPlayer;
        Assert.Equal(WayPoint.WayPointType.SuperQuestionCard, ann.waypoint.waypointtype);
        Assert.True(gm.uiManager.card.superQuestionImages.activeSelf);
        ann.backpack.stickers.AddRange(Enumerable.Repeat(WayPoint.BonusType.Nut, 3));
        run.Execute("click WrongAnswer1");
        Assert.Equal(WayPoint.BonusType.Nut, Assert.Single(ann.backpack.stickers));
    }
}
