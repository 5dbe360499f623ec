/*
 * Plays a game to Ann's first question card and checks what answering it does. AnnOnAQuestion
 * starts the game, waits for the die, types the move and waits until the card has fully faded in,
 * so clicks land on a shown card. Answer folds every playerAnswer row into one string, so a single
 * assert checks both the values and that only one row was written. The tests cover a right answer,
 * a wrong one, the sound buttons and a super question on the second line.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class QuestionTests
{
    // Ann and Bob start a game from the menu; Ann types her move onto a question cell and the card fades in.
    static CommandRunner AnnOnAQuestion(string dir = null, string line = "ButtonExplorer", int steps = 1)
    {
        CommandRunner run = NewGame(dir, line);
        Until(run, DieSpins);
        Run(run, "click MoveField", "type MoveField +" + steps);
        Until(run, gm => gm.uiManager.card.gameObject.activeSelf && gm.uiManager.card.GetComponent<CanvasGroup>().alpha >= 1);
        return run;
    }

    static string Answer(string dir, string column)
    {
        // Rows are joined with a space, each as idQuestion:idPlayer:idGame:column, for example
        // 12:1:1:1; with no rows group_concat gives NULL and the result is an empty string.
        return Sql(dir, "SELECT group_concat(idQuestion || ':' || idPlayer || ':' || idGame || ':' || " + column + ", ' ') FROM playerAnswer");
    }

    [Fact]
    public void ARightAnswerIsRecordedAndPaysABonusStickerIntoTheBackpack()
    {
        string dir = NewDir();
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
        string dir = NewDir();
        CommandRunner run = AnnOnAQuestion(dir);
        GameManager gm = UnityEngine.Object.FindObjectOfType<GameManager>();
        Player ann = gm.currentPlayer;
        CardUI card = gm.uiManager.card;
        run.Execute("click WrongAnswer2");
        run.Execute("click RightAnswer");   // one answer a card
        // One row with isCorrect 0 and isIncorrectTwo 1: the later click on RightAnswer wrote
        // nothing.
        Assert.Equal(card.idQuestion + ":" + ann.playerIdDB + ":" + gm.idGame + ":0:1", Answer(dir, "isCorrect || ':' || isIncorrectTwo"));
        Assert.True(card.correctStripe.gameObject.activeSelf);
        run.Execute("wait 2");
        // Two seconds on, it is still Ann's turn and her backpack is empty; only the close button
        // passes the turn.
        Assert.Same(ann, gm.currentPlayer);
        Assert.Empty(ann.backpack.stickers);
        run.Execute("click CardCloseButton");
        Until(run, g => g.currentPlayer != ann);
        Assert.False(card.gameObject.activeSelf);
    }

    [Fact]
    public void TheSoundButtonsSpeakTheirTextsMarkTheQuestionReadAndAnotherClickStopsTheSpeech()
    {
        CommandRunner run = AnnOnAQuestion();
        CardUI card = UnityEngine.Object.FindObjectOfType<GameManager>().uiManager.card;
        // The clicks run inside ErrorLog, so the TTS lines and the logged answer data can be
        // searched.
        string said = ErrorLog(() => Run(run, "click QuestionSound", "click RightAnswer/Sound", "click WrongAnswer2"));
        Assert.Contains("TTS: " + card.questionText.text, said);
        Assert.Contains("TTS: " + card.okButtonText.text, said);
        Assert.Contains("questions_correct=False, questions_read=True}", said);
        // AudioManager stops the speech on the answer's click only.
        Assert.True(said.IndexOf("me no readme") > said.LastIndexOf("TTS: "));
    }

    [Fact]
    public void OnTheSecondLineAWrongSuperQuestionCostsTwoNuts()
    {
        CommandRunner run = AnnOnAQuestion(line: "ButtonRescuer", steps: 3);
        GameManager gm = UnityEngine.Object.FindObjectOfType<GameManager>();
        Player ann = gm.currentPlayer;
        // Three steps on the Rescuer line land on a SuperQuestionCard cell.
        Assert.Equal(WayPoint.WayPointType.SuperQuestionCard, ann.waypoint.waypointtype);
        Assert.True(gm.uiManager.card.superQuestionImages.activeSelf);
        // With three nuts added, the one left after the wrong answer shows it took two.
        ann.backpack.stickers.AddRange(Enumerable.Repeat(WayPoint.BonusType.Nut, 3));
        run.Execute("click WrongAnswer1");
        Assert.Equal(WayPoint.BonusType.Nut, Assert.Single(ann.backpack.stickers));
    }
}
