/*
 * Shows a quiz card and runs one question from reveal to result. PrepareCard fills the question
 * and three answers from a Card, shuffles the correct button's position and starts two coroutines:
 * PrepareFonts evens out the answer font sizes, and RevealQuestion blurs the camera, fades the
 * card in, enables the buttons and lets a bot answer. ShowAnswerReaction then plays the outcome
 * through ShowBonus or ShowCorrect. For human players, answer time, correctness and whether the
 * question was read are sent as an analytics event.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.Analytics;

public class CardUI : MonoBehaviour
{


    public RawImage bg;

    public Button okButton;
    public Button[] cancelButton;

    public Text okButtonText;
    public GameObject okButtonSound;

    public Text[] cancelButtonText;
    public GameObject[] cancelButtonSound;

    public Text questionText;

    public GameObject questionButtonSound;

    public RawImage okButtonImage;
    public RawImage[] cancelButtonImage;

    /// <summary>
    /// Assigned in the editor; nothing shown in this class reads it.
    /// </summary>
    public Color[] frameColors;

    public Button closeButton;

    public Image correctStripe;
    public Image[] incorrectStripe;

    public GameObject[] unneededObjects;

    public GameObject superQuestionImages;


    public int idQuestion;

    /// <summary>
    /// Holds the realtime timestamp taken when the question is revealed, not a duration;
    /// PublishQuestionStatistics subtracts it from the current time.
    /// </summary>
    private float timeToAnswer;

    private bool readQuestion;

    private bool isAnswerCorrect;

    /// <summary>
    /// The preferred height of the answer text set in the editor, captured once in Start, so
    /// PrepareCard can scale from it each time without compounding.
    /// </summary>
    private float usualHeight;

    /// <summary>
    /// The upper bound for answer best-fit font size; raised to 40 on iPhone by PrepareCard, and
    /// PrepareFonts never goes above it.
    /// </summary>
    private int maxAnswerFontSize = 32;

    void Start()
    {
        gameObject.SetActive(false);
        // This is read before any card is prepared, so it reflects the unmodified layout height.
        usualHeight = okButtonText.GetComponent<LayoutElement>().preferredHeight;
    }


    public void PrepareCard(Card _card)
    {
        if (StateManager.instance.isIPhone)
        {
            maxAnswerFontSize = 40;
        }
        // Frees textures from earlier cards before the new card's images are loaded from
        // Resources.
        Resources.UnloadUnusedAssets();
        Debug.Log("cardID::" + _card.card_id);
        idQuestion = _card.idQuestion;
        bg.texture = Resources.Load<Texture2D>("PhotoQuestions/" + _card.cardImageUrl);
        questionText.text = _card.cardText;
        okButton.GetComponent<ButtonElementAnswer>().typeAnswer = Enums.TypeAnswer.Correct;
        cancelButton[0].GetComponent<ButtonElementAnswer>().typeAnswer = Enums.TypeAnswer.IncorrectOne;
        cancelButton[1].GetComponent<ButtonElementAnswer>().typeAnswer = Enums.TypeAnswer.IncorrectTwo;

        LayoutElement w = cancelButtonText[1].GetComponent<LayoutElement>();
        // When the correct answer has no image, the answer texts get triple height to fill the
        // space, e.g. a usual height of 50 becomes 150; with an image they keep 50.
        float size = (_card.answerImageUrlList[0] == string.Empty) ? usualHeight * 3 : usualHeight;
        okButtonText.GetComponent<LayoutElement>().preferredHeight = size;
        w.preferredHeight = cancelButtonText[0].GetComponent<LayoutElement>().preferredHeight = size;

        // Resets the cap to the full maximum so best-fit can measure each text freshly before
        // PrepareFonts lowers it.
        okButtonText.resizeTextMaxSize = cancelButtonText[0].resizeTextMaxSize = cancelButtonText[1].resizeTextMaxSize = maxAnswerFontSize;

        okButtonText.text = _card.answerTextList[0];
        cancelButtonText[0].text = _card.answerTextList[1];
        cancelButtonText[1].text = _card.answerTextList[2];
        okButtonImage.texture = Resources.Load<Texture2D>("PhotoQuestions/" + _card.answerImageUrlList[0]);
        cancelButtonImage[0].texture = Resources.Load<Texture2D>("PhotoQuestions/" + _card.answerImageUrlList[1]);
        cancelButtonImage[1].texture = Resources.Load<Texture2D>("PhotoQuestions/" + _card.answerImageUrlList[2]);

        // All three answer images are shown or hidden together, based on the correct answer's
        // image entry.
        okButtonImage.gameObject.SetActive(_card.answerImageUrlList[0] != string.Empty);
        cancelButtonImage[0].gameObject.SetActive(_card.answerImageUrlList[0] != string.Empty);
        cancelButtonImage[1].gameObject.SetActive(_card.answerImageUrlList[0] != string.Empty);
        bg.transform.parent.gameObject.SetActive(_card.cardImageUrl != string.Empty);
        foreach (GameObject go in unneededObjects)
        {
            go.gameObject.SetActive(_card.cardImageUrl != string.Empty);
        }

        // Random.Range with ints excludes the upper bound, so the correct button moves to sibling
        // index 0, 1 or 2 and its position among the three answers varies per card.
        okButton.transform.SetSiblingIndex(UnityEngine.Random.Range(0, 3));
        print(_card.cardImageUrl + " == " + _card.answerImageUrlList[0] + ";" + _card.answerImageUrlList[1] + ";" + _card.answerImageUrlList[2]);

        closeButton.gameObject.SetActive(false);
        // The card is set to alpha 0 before it is activated, so it doesn't flash at full opacity
        // before RevealQuestion fades it in.
        GetComponent<CanvasGroup>().alpha = 0;
        gameObject.SetActive(true);
        // The correct button's inner content stays hidden until RevealQuestion sets it visible
        // after its delay.
        okButton.GetComponentInChildren<CanvasGroup>().alpha = 0;
        correctStripe.gameObject.SetActive(false);
        incorrectStripe[0].gameObject.SetActive(false);
        incorrectStripe[1].gameObject.SetActive(false);

        // Each sound button is shown only when its text has non-whitespace content.
        questionButtonSound.gameObject.SetActive((questionText.text.Trim() != string.Empty));
        okButtonSound.gameObject.SetActive((okButtonText.text.Trim() != string.Empty));
        cancelButtonSound[0].gameObject.SetActive((cancelButtonText[0].text.Trim() != string.Empty));
        cancelButtonSound[1].gameObject.SetActive((cancelButtonText[1].text.Trim() != string.Empty));

        StartCoroutine(PrepareFonts());
        StartCoroutine(RevealQuestion());
    }

    /// <summary>
    /// Waits until the end of the frame so the layout has computed each text's best-fit size, then
    /// caps all three at the smallest. For example, sizes 28, 32 and 24 with a cap of 32 give 24,
    /// so all answers share one font size.
    /// </summary>
    IEnumerator PrepareFonts()
    {
        yield return new WaitForEndOfFrame();
        print("fonts " + okButtonText.cachedTextGenerator.fontSizeUsedForBestFit + "   " + cancelButtonText[0].cachedTextGenerator.fontSizeUsedForBestFit + "   " + cancelButtonText[1].cachedTextGenerator.fontSizeUsedForBestFit);
        int minFontSize = Mathf.Min(okButtonText.cachedTextGenerator.fontSizeUsedForBestFit, cancelButtonText[0].cachedTextGenerator.fontSizeUsedForBestFit, cancelButtonText[1].cachedTextGenerator.fontSizeUsedForBestFit, maxAnswerFontSize);
        print(minFontSize);
        okButtonText.resizeTextMaxSize = cancelButtonText[0].resizeTextMaxSize = cancelButtonText[1].resizeTextMaxSize = minFontSize;
    }

    void ResetQuestionStatistics()
    {
        timeToAnswer = Time.realtimeSinceStartup;
        readQuestion = false;
        isAnswerCorrect = false;
    }

    public void SetReadOn()
    {
        readQuestion = true;
    }

    /// <summary>
    /// Elapsed time is rounded to whole seconds, e.g. 4.6 s gives 5. Only analyticsOptions is sent
    /// to the analytics event.
    /// </summary>
    void PublishQuestionStatistics()
    {
        int timeElapsed = Mathf.RoundToInt(Time.realtimeSinceStartup - timeToAnswer);
        Dictionary<string, string> options = new Dictionary<string, string>();
        options.Add("questions_diff", GameManager.instance.currentPlayer.difficulty.ToString());
        options.Add("questions_time", timeElapsed.ToString());
        options.Add("questions_correct", isAnswerCorrect.ToString());
        options.Add("questions_read", readQuestion.ToString());

        Dictionary<string, object> analyticsOptions = new Dictionary<string, object>();
        analyticsOptions.Add("questions_diff", GameManager.instance.currentPlayer.difficulty.ToString());
        analyticsOptions.Add("questions_time", timeElapsed);
        analyticsOptions.Add("questions_correct", isAnswerCorrect);
        analyticsOptions.Add("questions_read", readQuestion);
        Analytics.CustomEvent("questions", analyticsOptions);

    }

    /// <summary>
    /// Sets the super-question images first: on the first line they are hidden; on the second line
    /// they appear only when the current waypoint is a SuperQuestionCard. Statistics are reset
    /// before the first yield, so the timer starts at reveal.
    /// </summary>
    public IEnumerator RevealQuestion()
    {
        if (!StateManager.instance.isSecondLine)
        {
            superQuestionImages.SetActive(false);   
        }
        else
        {
            superQuestionImages.SetActive(GameManager.instance.currentPlayer.waypoint.waypointtype == WayPoint.WayPointType.SuperQuestionCard);
        }
        ResetQuestionStatistics();
        yield return null;
        Camera.main.GetComponent<UnityStandardAssets.ImageEffects.Blur>().enabled = true;
        Camera.main.GetComponent<UnityStandardAssets.ImageEffects.Blur>().blurSpread = 1.0f;
        GameManager.instance.uiManager.cardIndicator.spriteIndicator.sprite = GameManager.instance.field.pl.placeCards.waypointSprite[(int)WayPoint.WayPointType.QuestionCard];
        GameManager.instance.uiManager.cardIndicator.PlayForward(GameManager.instance.currentPlayer.waypoint.waypointtype);
        // After the half-second indicator delay, the fade runs with t growing five times faster
        // than real time, so it takes about 0.2 s. Lerp clamps t, so an overshoot past 1 still
        // ends at alpha 1.
        yield return new WaitForSeconds(0.5f);
        okButton.GetComponentInChildren<CanvasGroup>().alpha = 1;
        float t = 0;
        while (t < 1)
        {
            t += Time.deltaTime * 5;
            GetComponent<CanvasGroup>().alpha = Mathf.Lerp(0, 1, t);
            yield return null;
        }
        // Buttons are enabled only after the fade finishes, so the card can't be answered while it
        // is still appearing.
        var buttons = GetComponentsInChildren<Button>();
        foreach (var button in buttons)
        {
            button.enabled = true;
        }
        // A bot answers 1.5 s after the card is fully visible.
        if (!GameManager.instance.currentPlayer.ishuman)
        {
            yield return new WaitForSeconds(1.5f);
            GameManager.instance.botManager.AnswerTheQuestion();
        }
    }

    public void TestCard()
    {
        GameManager.instance.uiManager.card.PrepareCard(GameManager.instance.cardsManager.NextCard(GameManager.instance.currentPlayer.difficulty));
        StartCoroutine(RevealQuestion());
    }

    /// <summary>
    /// Runs through Invoke by name 2.4 s after a correct human answer; renaming this method breaks
    /// that delayed call.
    /// </summary>
    void achievementShowAddAnswer()
    {
        GameManager.instance.isClosed = true;
        GameManager.instance.currentPlayer.achievement.AddAnswer();
    }

    /// <summary>
    /// Statistics and achievements apply only to human players, while sound and visuals play for
    /// everyone. A wrong answer on a second-line super-question card also calls Remove twice with
    /// the Nut bonus on the player's backpack stickers.
    /// </summary>
    public void ShowAnswerReaction(bool isCorrect)
    {
        if (GameManager.instance.currentPlayer.ishuman)
        {

            isAnswerCorrect = isCorrect;
            PublishQuestionStatistics();

            if (isCorrect)
            {
                GameManager.instance.isClosed = false;
                Invoke("achievementShowAddAnswer", 2.4f);
            }
        }
        if (isCorrect)
        {
            AudioManager.instance.PlayOnce(AudioManager.instance.correct_answer);
            StartCoroutine(ShowBonus());
            correctStripe.gameObject.SetActive(true);
        }
        else
        {
            AudioManager.instance.PlayOnce(AudioManager.instance.wrong_answer);
            if (StateManager.instance.isSecondLine && GameManager.instance.currentPlayer.waypoint.waypointtype == WayPoint.WayPointType.SuperQuestionCard)
            {
                GameManager.instance.currentPlayer.backpack.stickers.Remove(WayPoint.BonusType.Nut);
                GameManager.instance.currentPlayer.backpack.stickers.Remove(WayPoint.BonusType.Nut);

            }
            StartCoroutine(ShowCorrect());
        }
    }

    /// <summary>
    /// For a bot, this waits for a mouse click before continuing, so the player sees the result
    /// first. Buttons stay blocked from the start of the bonus sequence until just before the card
    /// is released. The correct button's content fades out over about 0.25 s, then the bonus is
    /// granted.
    /// </summary>
    public IEnumerator ShowBonus()
    {
        EventSystem es = FindObjectOfType<EventSystem>();
        if (!GameManager.instance.currentPlayer.ishuman)
        {
            while (!Input.GetMouseButtonDown(0))
            {
                yield return null;
            }
        }
        StaticMethods.BlockButtons(es, true);
        yield return new WaitForSeconds(0.5f);
        AudioManager.instance.PlayOnce(AudioManager.instance.bonus);
        float t = 0;
        while (t < 1)
        {
            t += Time.deltaTime * 4;
            okButton.GetComponentInChildren<CanvasGroup>().alpha = Mathf.Lerp(1, 0, t);
            yield return null;
        }
        GameManager.instance.GetBonus();
        yield return new WaitForSeconds(0.5f);
        StaticMethods.BlockButtons(es, false);
        GameManager.instance.ReleaseCard();
    }

    /// <summary>
    /// The correct stripe fades from clear to white over about one second. For a bot, the question
    /// stays open until a mouse click, and then the bot manager hides it.
    /// </summary>
    public IEnumerator ShowCorrect()
    {
        correctStripe.gameObject.SetActive(true);
        float t = 0;
        while (t < 1)
        {
            t += Time.deltaTime;
            correctStripe.color = Color.Lerp(Color.clear, Color.white, t);
            yield return null;
        }
        if (!GameManager.instance.currentPlayer.ishuman)
        {
            while (!Input.GetMouseButtonDown(0))
            {
                yield return null;
            }
            GameManager.instance.botManager.HideTheQuestion();
        }
    }
}
