/*
 * Drives the in-game UI around a board turn: the backpack and photo album panels, the chance and
 * bonus-action panels, the fact popup, the turn banner and the row of player plates. Every panel
 * opener first calls ClosePanels, which sets GameManager.isClosed to true and restores the turn
 * panel, cube and plates. The opener then sets isClosed back to false and hides that chrome again.
 * Coroutines move the shared singleBonus and singlePhoto images between normalized screen anchors,
 * which come from uiCamera screen points divided by the screen size. When they finish they refresh
 * the current player's plate, turn blur off and often call GameManager.MoveNextPlayer, so turn
 * progression waits for those animations. Shared state read throughout is
 * GameManager.instance.currentPlayer, StateManager.instance.isSecondLine and the isTurnShown
 * flags.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using System;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.Analytics;
using System.Linq;

/// <summary>
/// Scene component that other scripts reach through GameManager.instance.uiManager. It holds
/// references to every in-game panel, and most of its methods change several of them together.
/// </summary>
public class UIManager : MonoBehaviour
{
    public Text cubeText;
    public PanelWinnerUI panelWinner;
    public Button moveButton;
    public Button dockCamButton;
    public GameObject cubePanel;
    public List<Color> cardColors;

    public CardUI card;
    public CatUI cat;
    public ChancePanelUI panelChance;
    public BonusActionPanelUI bonusActionPanel;
    public SecondLineBonusActionPanelUI secondLineBonusActionPanel;
    public Text playerName;

    /// <summary>
    /// Receives the sprite of the card just drawn and plays its animation through PlayForward, in
    /// both VisualizeChance and ShowUseBonus.
    /// </summary>
    public CardIndicator cardIndicator;

    public BackPackUI backpack;
    public PhotoAlbumUI photoalbum;
    public RawImage singlePhoto;
    public PanelZooUI panelZoo;

    public GameObject panelZooEnter;
    public GameObject panelZooExit;

    /// <summary>
    /// One image shared by ShowPrizeBonus, ShowTakeBonus, UseBonus, LooseBonus and HideBonus. Each
    /// of them rewrites its anchors, scale and alpha, so only one of these should be animating it
    /// at a time.
    /// </summary>
    public Image singleBonus;
    /// <summary>
    /// Indexed by (int)WayPoint.BonusType, so its order must match that enum.
    /// </summary>
    public Sprite[] bonusSprites;

    public InGamePlayersPanel inGamePlayersPanel;

    /// <summary>
    /// Indexed by (int)PhotoCard.ImageContent in ShowFact.
    /// </summary>
    public Texture2D[] defaultPhotos;

    /// <summary>
    /// Camera used with RectTransformUtility.WorldToScreenPoint to turn a UI element's world
    /// position into a screen point, which is then divided by Screen.width and Screen.height to get
    /// an anchor from 0 to 1.
    /// </summary>
    public Camera uiCamera;

    public GameObject panelContinue;

    public bool wentToSleep;

    /// <summary>
    /// True only during the 0.2 s in which SwitchTurnUI shows the turn banner. HideTurn branches on
    /// it.
    /// </summary>
    public bool isTurnShown;

    public GameObject[] bonusActionAnimations;
    public GameObject inGameCanvas;
    public GameObject overlayCanvas;

    public Sprite[] chancePics;

    public Dictionary<int, string> dialogDictionary = new Dictionary<int, string>();

    public MoveChildButtons buttonSettings;

    public GameObject factHolder;
    /// <summary>
    /// Value of Helper.UnixTimeNow stored by ShowFact, so HideFacts can report how long the fact
    /// stayed open.
    /// </summary>
    ulong startTimeFact;

    #region PlayerTurnDecoration
    public Image PlayerTurnPanel;
    public Image PlayerTurnDecoration;
    public Text PlayerTurnName;
    #endregion

    /// <summary>
    /// Follows isTurnShown in SwitchTurnUI but is cleared only in HideTurn's first branch, not its
    /// second.
    /// </summary>
    public bool isTurnShownGlobal;

    public void VisualizeCorrectAnswer()
    {
    }

    public void VisualizeWrongAnswer()
    {
    }

    public void ShowPrize()
    {
    }

    /// <summary>
    /// _id indexes GameManager.players. ClosePanels must run before isClosed is set to false and
    /// the chrome is hidden, because calling it later would show the turn panel and plates again.
    /// If the backpack or album was already open, ClosePanels records that achievement for
    /// currentPlayer, not for _id.
    /// </summary>
    public void ShowPhotoAlbum(int _id)
    {
        AudioManager.instance.PlayOnce(AudioManager.instance.clickSound);

        ClosePanels();
        GameManager.instance.isClosed = false;

        photoalbum.PreparePhotoAlbum(GameManager.instance.players[_id]);
        photoalbum.gameObject.SetActive(true);

        GameManager.instance.cubeGenerator.Hide();

        // Hides the turn panel's parent through its CanvasGroup and stops it from taking clicks,
        // while leaving the GameObject active.
        PlayerTurnPanel.transform.parent.GetComponent<CanvasGroup>().alpha = 0;
        PlayerTurnPanel.transform.parent.GetComponent<CanvasGroup>().interactable = false;
        PlayerTurnPanel.transform.parent.GetComponent<CanvasGroup>().blocksRaycasts = false;

        SwitchPlayersUI(false);
    }

    /// <summary>
    /// Opens the backpack in state None with a click sound. The overload below takes a state and
    /// plays no sound.
    /// </summary>
    public void ShowBackPack(int _id)
    {
        AudioManager.instance.PlayOnce(AudioManager.instance.clickSound);
        ClosePanels();
        GameManager.instance.isClosed = false;

        backpack.PrepareBackSack(GameManager.instance.players[_id], BackPackUI.BackSackState.None);
        backpack.gameObject.SetActive(true);

        GameManager.instance.cubeGenerator.Hide();

        PlayerTurnPanel.transform.parent.GetComponent<CanvasGroup>().alpha = 0;
        PlayerTurnPanel.transform.parent.GetComponent<CanvasGroup>().interactable = false;
        PlayerTurnPanel.transform.parent.GetComponent<CanvasGroup>().blocksRaycasts = false;

        SwitchPlayersUI(false);

    }

    /// <summary>
    /// Used by ShowUseBonus and HideBonus to open the backpack in a specific state. Apart from the
    /// missing click, it follows the same close-then-hide sequence as ShowPhotoAlbum.
    /// </summary>
    public void ShowBackPack(int _id, BackPackUI.BackSackState _state)
    {
        ClosePanels();
        GameManager.instance.isClosed = false;

        backpack.PrepareBackSack(GameManager.instance.players[_id], _state);
        backpack.gameObject.SetActive(true);

        GameManager.instance.cubeGenerator.Hide();

        PlayerTurnPanel.transform.parent.GetComponent<CanvasGroup>().alpha = 0;
        PlayerTurnPanel.transform.parent.GetComponent<CanvasGroup>().interactable = false;
        PlayerTurnPanel.transform.parent.GetComponent<CanvasGroup>().blocksRaycasts = false;

        SwitchPlayersUI(false);
    }

    /// <summary>
    /// Counterpart of the Show methods. Each open backpack or album it closes adds one achievement
    /// count to the current player, so reopening and closing a panel counts again.
    /// </summary>
    public void ClosePanels()
    {
        GameManager.instance.isClosed = true;
        if (backpack.gameObject.activeSelf)
        {
            backpack.gameObject.SetActive(false);
            Debug.Log("Addbackpack:Achivment");
            GameManager.instance.currentPlayer.achievement.AddBacksack();
        }
        if (photoalbum.gameObject.activeSelf)
        {
            photoalbum.gameObject.SetActive(false);
            Debug.Log("photoalbum:Achivment");
            GameManager.instance.currentPlayer.achievement.AddAlbum();
        }

        buttonSettings.HideButtons();

        GameManager.instance.cubeGenerator.SwitchCubeVisibility();

        PlayerTurnPanel.transform.parent.GetComponent<CanvasGroup>().alpha = 1;
        PlayerTurnPanel.transform.parent.GetComponent<CanvasGroup>().interactable = true;
        PlayerTurnPanel.transform.parent.GetComponent<CanvasGroup>().blocksRaycasts = true;

        SwitchPlayersUI(true);
    }

    /// <summary>
    /// Sets the flag only. No panel is closed and no UI is restored.
    /// </summary>
    public void isClosedUI()
    {
        Debug.Log("isClosedUI");
        GameManager.instance.isClosed = true;
    }

    /// <summary>
    /// Picks the card art by waypoint number. Numbers below the main line's frontCardsSprites count
    /// index that list; 100–199 index the zoo line at number − 100, so 137 uses zoo entry 37; 200
    /// and above index the side line at number − 200. The main-line test runs first, and a number
    /// that matches no range leaves _sprite null.
    /// </summary>
    public void VisualizeChance(WayPoint _wp)
    {
        Chance _activechance = GameManager.instance.chanceManager.GenerateChanceCard(_wp);
        print(_activechance.chanceId);
        panelChance.message.text = _activechance.message;
        Sprite _sprite = null;
        if (_wp.number < GameManager.instance.field.GetComponent<PolyLine>().frontCardsSprites.Count)
        {
            _sprite = GameManager.instance.field.GetComponent<PolyLine>().frontCardsSprites[_wp.number].GetComponent<SpriteRenderer>().sprite;
        }
        else if (_wp.number >= 100 && _wp.number < 200)
        {
            int _k = _wp.number - 100;
            _sprite = GameManager.instance.field.GetComponent<Field>().zooLine.GetComponent<PolyLine>().frontCardsSprites[_k].GetComponent<SpriteRenderer>().sprite;
        }
        else if (_wp.number >= 200)
        {
            int _k = _wp.number - 200;
            _sprite = GameManager.instance.field.GetComponent<Field>().sideLine.GetComponent<PolyLine>().frontCardsSprites[_k].GetComponent<SpriteRenderer>().sprite;
        }
        panelChance.chancePic.sprite = _sprite;
        GameManager.instance.uiManager.cardIndicator.spriteIndicator.sprite = _sprite;
        GameManager.instance.uiManager.cardIndicator.PlayForward(_wp.waypointtype);
        // Blurs the board behind the panel. Other paths turn it off again through
        // BlurControl.TurnBlurOff.
        Camera.main.GetComponent<Blur>().enabled = true;
        Camera.main.GetComponent<Blur>().blurSpread = 1;
        VisualizeChanceAction(_activechance.chanceId);
        panelChance.gameObject.SetActive(true);
        // A bot cannot press the panel, so botManager dismisses it instead.
        if (!GameManager.instance.currentPlayer.ishuman)
        {
            GameManager.instance.botManager.HideTheChance();
        }

    }
    public void VisualizeChanceAction(string _chanceText)
    {
    }

    public void VisualizeBonusAction(string _bonusText)
    {
    }

    /// <summary>
    /// Both panels are switched on here, and later one of them is switched off depending on
    /// isSecondLine. The dialog key is looked up in BonusActionManager.bonusKeys by waypoint
    /// number. The key must have at least 12 characters, with only digits from index 12 onward,
    /// because that part is parsed as the animation id.
    /// </summary>
    public void ShowUseBonus(WayPoint _wp)
    {
        bonusActionPanel.gameObject.SetActive(true);
        secondLineBonusActionPanel.gameObject.SetActive(true);
        string _text;
        if (GameManager.instance.GetComponent<BonusActionManager>().bonusKeys.TryGetValue(_wp.number, out _text))
        {
            print(int.Parse(_text.Substring(12)));
            ShowAnimation(int.Parse(_text.Substring(12)));
            string _localizedDialogText = null;
            _localizedDialogText = Locale.GetLocalizedDialog(_text);

            secondLineBonusActionPanel.mainText.text = _localizedDialogText;
            bonusActionPanel.message.text = _localizedDialogText;
            print(Locale.GetLocalizedDialog(_text)+"::::"+ _localizedDialogText);
        }
        else
        {
            // A waypoint number with no key shows the number followed by " error" in both panels.
            string error = _wp.number.ToString() + " error";
            bonusActionPanel.message.text = error;
            secondLineBonusActionPanel.mainText.text = error;
        }
        // Sprite precedence: the waypoint-type sprite is the default, a penalty replaces it, and a
        // bonus action replaces it only when there is no penalty. Each replacement is written to
        // both the panel and the card indicator.
        bonusActionPanel.bonusPic.sprite = GameManager.instance.field.pl.placeCards.waypointSprite[(int)_wp.waypointtype];
        Sprite _sprite = GameManager.instance.field.pl.placeCards.waypointSprite[(int)_wp.waypointtype];
        GameManager.instance.uiManager.cardIndicator.spriteIndicator.sprite = _sprite;
        bonusActionPanel.bonusPic.sprite = _sprite;
        if (_wp.penalty != WayPoint.PenaltyType.None)
        {
            // The sprite index is the enum value minus 1, because None is excluded by the test
            // above.
            bonusActionPanel.bonusPic.sprite = GameManager.instance.field.pl.placeCards.bonusSprites[(int)_wp.penalty - 1];
            _sprite = GameManager.instance.field.pl.placeCards.bonusSprites[(int)_wp.penalty - 1];
            GameManager.instance.uiManager.cardIndicator.spriteIndicator.sprite = _sprite;
            bonusActionPanel.bonusPic.sprite = _sprite;
        }
        else if (_wp.bonusAction != WayPoint.BonusActionType.None)
        {
            bonusActionPanel.bonusPic.sprite = GameManager.instance.field.pl.placeCards.bonusActionSprites[(int)_wp.bonusAction - 1];
            _sprite = GameManager.instance.field.pl.placeCards.bonusActionSprites[(int)_wp.bonusAction - 1];
            GameManager.instance.uiManager.cardIndicator.spriteIndicator.sprite = _sprite;
            bonusActionPanel.bonusPic.sprite = _sprite;
        }
        VisualizeBonusAction(_text);
        GameManager.instance.uiManager.cardIndicator.PlayForward(_wp.waypointtype);
        Camera.main.GetComponent<Blur>().enabled = true;
        Camera.main.GetComponent<Blur>().blurSpread = 1;
        if (StateManager.instance.isSecondLine)
        {
            bonusActionPanel.gameObject.SetActive(false);
            secondLineBonusActionPanel.PreparePanel(_wp, _text);
        }
        else
        {
            secondLineBonusActionPanel.gameObject.SetActive(false);
            bonusActionPanel.GetComponent<Button>().enabled = true;
        }

        if (!StateManager.instance.isSecondLine)
        {
            // On the main line the backpack also opens. It uses Completed if the player already
            // holds the sticker this waypoint needs, and UpdateInProgress otherwise. ShowBackPack
            // calls ClosePanels, which does not touch the bonus panels.
            ShowBackPack(GameManager.instance.currentPlayer.playerid, GameManager.instance.currentPlayer.backpack.stickers.Contains(_wp.bonusNeeded) ? BackPackUI.BackSackState.Completed : BackPackUI.BackSackState.UpdateInProgress);
        }
        if (!GameManager.instance.currentPlayer.ishuman)
        {
            GameManager.instance.botManager.HideTheBonus();
        }
    }

    /// <summary>
    /// Stores the achievement on AchievementManager.instance, then loads the SingleAchievement
    /// scene additively so the board scene stays loaded.
    /// </summary>
    public void ShowAchievement(AchievementManager.AchiementsType achivement)
    {
        GameManager.instance.isClosed = false;
        AchievementManager.instance.currentAchievement = achivement;
        SceneManager.LoadSceneAsync("SingleAchievement", LoadSceneMode.Additive);
    }

    /// <summary>
    /// Same pattern as ShowAchievement for a level-up, using the LevelGot scene. isClosed is left
    /// unchanged here.
    /// </summary>
    public void ShowAchievementLevel(AchievementManager.LevelType level)
    {
        AchievementManager.instance.currentLevel = level;
        SceneManager.LoadSceneAsync("LevelGot", LoadSceneMode.Additive);
    }

    #region Bonus

    //============================CardUILine==============================

    public void ShowPrizeBonus(WayPoint.BonusType _id)
    {
        // Earlier animations leave singleBonus at scale 0 or alpha 0, so both are reset before it
        // is centered at anchor (0.5, 0.5). HideBonus(false) then flies it to the backpack button
        // and advances the turn.
        singleBonus.transform.localScale = Vector3.one;
        singleBonus.GetComponent<CanvasGroup>().alpha = 1;
        singleBonus.gameObject.SetActive(true);
        singleBonus.GetComponent<BonusChild>().bonusImage.sprite = bonusSprites[(int)_id];
        singleBonus.GetComponent<BonusChild>().bonusName.text = string.Empty;
        Vector2 pos = new Vector2(0.5f, 0.5f);
        singleBonus.gameObject.GetComponent<RectTransform>().anchorMin = pos;
        singleBonus.gameObject.GetComponent<RectTransform>().anchorMax = pos;
        singleBonus.gameObject.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        singleBonus.gameObject.SetActive(true);
        StartCoroutine(HideBonus(false));
    }

    public void ShowUseBonus(WayPoint.BonusType _id)
    {
        StartCoroutine(UseBonus(_id));
    }

    public void ShowLooseBonus(WayPoint.BonusType _id)
    {
        StartCoroutine(LooseBonus(_id));
    }

    public void ShowHomeOnly()
    {
        buttonSettings.ShowHome();
    }

    /// <summary>
    /// Waits 1 s, then lowers alpha from 1 to 0 over about 1 s of frame time before deactivating
    /// the image.
    /// </summary>
    IEnumerator FadeOutBonus()
    {
        yield return new WaitForSeconds(1);
        float t = 0;
        while (t < 1)
        {
            t += Time.deltaTime;
            singleBonus.GetComponent<CanvasGroup>().alpha = Mathf.Lerp(1, 0, t);
            yield return null;
        }
        singleBonus.gameObject.SetActive(false);
    }

    /// <summary>
    /// Places the bonus over the card's OK button. For example, a button at screen point (960, 540)
    /// on a 1920×1080 screen gives anchor (0.5, 0.5). On the second line the title is left empty
    /// instead of using the localized bonus_title_ text. This method starts no coroutine, so the
    /// image stays until another method moves it.
    /// </summary>
    public void ShowTakeBonus(WayPoint.BonusType _id)
    {
        {
            singleBonus.transform.localScale = Vector3.one;
            singleBonus.GetComponent<CanvasGroup>().alpha = 1;
            singleBonus.gameObject.SetActive(true);
            singleBonus.GetComponent<BonusChild>().bonusImage.sprite = bonusSprites[(int)_id];
            if (StateManager.instance.isSecondLine)
            {
                singleBonus.GetComponent<BonusChild>().bonusName.text = string.Empty;
            }
            else
            {
                singleBonus.GetComponent<BonusChild>().bonusName.text = Locale.GetLocalized("bonus_title_" + (int)_id);
            }
            Vector2 pos = RectTransformUtility.WorldToScreenPoint(uiCamera, card.okButton.transform.position);
            Vector2 anchor = new Vector2(pos.x / Screen.width, pos.y / Screen.height);
            singleBonus.gameObject.GetComponent<RectTransform>().anchorMin = anchor;
            singleBonus.gameObject.GetComponent<RectTransform>().anchorMax = anchor;
            singleBonus.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
            singleBonus.gameObject.SetActive(true);
        }
    }
    #endregion

    #region Fact

    public void ShowFact(PhotoCard.ImageContent imageContent)
    {
        // Starts the timer that HideFacts reads.
        startTimeFact = Helper.UnixTimeNow();
        factHolder.SetActive(true);
        // Relies on the fact holder's child order: child 0 is the photo RawImage and child 1 is
        // the Text.
        factHolder.transform.GetChild(0).GetComponent<RawImage>().texture = defaultPhotos[(int)imageContent];
        Text _text = factHolder.transform.GetChild(1).GetComponent<Text>();
        int _chapterId = 0;
        // Maps the animal to its encyclopedia chapter index. Any content not listed keeps 0, the
        // same chapter as Wolf.
        switch (imageContent)
        {
            case PhotoCard.ImageContent.Fox:
                _chapterId = 5;
                break;
            case PhotoCard.ImageContent.Bear:
                _chapterId = 3;
                break;
            case PhotoCard.ImageContent.Pig:
                _chapterId = 4;
                break;
            case PhotoCard.ImageContent.Hare:
                _chapterId = 1;
                break;
            case PhotoCard.ImageContent.Duck:
                _chapterId = 6;
                break;
            case PhotoCard.ImageContent.Wolf:
                _chapterId = 0;
                break;
            case PhotoCard.ImageContent.Deer:
                _chapterId = 7;
                break;
        }
        // Random.Range with int arguments excludes the upper bound, so any fact in the chapter can
        // be chosen. The chapter must contain at least one fact for the index to be valid.
        int _factsCount = LocaleManager.instance.enciclopedia.infoChapters[_chapterId].facts.Count;
        _text.text = LocaleManager.instance.enciclopedia.infoChapters[_chapterId].facts[UnityEngine.Random.Range(0, _factsCount)];
    }

    /// <summary>
    /// Records whether the fact stayed open longer than 3 time units from Helper.UnixTimeNow;
    /// exactly 3 counts as false. It then hides the popup, advances the turn and restores the
    /// panels, in that order.
    /// </summary>
    public void HideFacts()
    {
        Dictionary<string, object> cd = new Dictionary<string, object>();
        if (Helper.UnixTimeNow() - startTimeFact > 3)
        {
            cd["is_more_than_three_seconds"] = true;
        }
        else
        {
            cd["is_more_than_three_seconds"] = false;
        }

        Analytics.CustomEvent("hideFacts", cd);
        factHolder.SetActive(false);
        GameManager.instance.MoveNextPlayer();
        GameManager.instance.uiManager.ClosePanels();
    }
    #endregion

    public void ShowAnimation(int bonusActionId)
    {
    }
    public void HideAnimations()
    {
    }

    #region OuterPhotoCardUI

    /// <summary>
    /// Centers the photo's parent holder, resets the alpha and scale left by the previous
    /// HidePhoto, and starts HidePhoto to fly it away after 1.5 s.
    /// </summary>
    public void ShowTakePhoto(Texture2D _texture)
    {
        AudioManager.instance.PlayOnce(AudioManager.instance.gift);
        RectTransform _imageHolder = singlePhoto.transform.parent.GetComponent<RectTransform>();
        Vector2 _pos = new Vector2(0.5f, 0.5f);
        singlePhoto.transform.parent.gameObject.GetComponent<RectTransform>().anchorMax = _pos;
        _imageHolder.anchorMin = _pos;
        singlePhoto.transform.parent.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
        singlePhoto.texture = _texture;
        singlePhoto.enabled = true;
        singlePhoto.transform.parent.GetComponent<CanvasGroup>().alpha = 1;
        singlePhoto.transform.parent.localScale = Vector3.one;
        singlePhoto.transform.parent.gameObject.SetActive(true);
        StartCoroutine(HidePhoto());
    }

    #endregion

    /// <summary>
    /// Flies the used bonus from its slot in backpack.bonusesPanel to the screen center, then fades
    /// it out. Slot lookup uses child index (int)_id, so the panel's children must follow BonusType
    /// order.
    /// </summary>
    public IEnumerator UseBonus(WayPoint.BonusType _id)
    {
        AudioManager.instance.PlayOnce(AudioManager.instance.disappearance);
        singleBonus.GetComponent<BonusChild>().bonusImage.sprite = bonusSprites[(int)_id];
        singleBonus.GetComponent<BonusChild>().bonusName.text = string.Empty;
        singleBonus.transform.localScale = Vector3.one;
        singleBonus.GetComponent<CanvasGroup>().alpha = 1;
        float t = 0;
        Vector2 pos = RectTransformUtility.WorldToScreenPoint(uiCamera, backpack.bonusesPanel.transform.GetChild((int)_id).position);
        Vector2 anchor = new Vector2(pos.x / Screen.width, pos.y / Screen.height);
        yield return new WaitForSeconds(0.05f);
        Vector2 target = new Vector2(0.5f, 0.5f);
        // t grows by 1.5 × deltaTime and the lerp factor is 1.5 × t, which Vector2.Lerp clamps.
        // The image reaches the center after about 0.44 s, and the loop ends after about 0.67 s.
        while (t < 1)
        {
            t += Time.deltaTime*1.5f;
            RectTransform _imageHolder = singleBonus.gameObject.GetComponent<RectTransform>();
            Vector2 pos2 = Vector2.Lerp(anchor, target, t*1.5f);
            singleBonus.gameObject.GetComponent<RectTransform>().anchorMax = pos2;
            _imageHolder.anchorMin = pos2;
            singleBonus.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
            if (!singleBonus.gameObject.activeSelf)
            {
                singleBonus.gameObject.SetActive(true);
            }
            yield return null;
        }
        
        // Closes the backpack opened by ShowUseBonus, counting its achievement, before the fade
        // starts.
        GameManager.instance.uiManager.ClosePanels();
        t = 0;
        // Alpha reaches 0 when 1.5 × t reaches 1, at about 0.67 s, and the loop ends at 1 s.
        // Unlike LooseBonus, this coroutine does not advance the turn.
        while (t < 1)
        {
            t += Time.deltaTime;
            singleBonus.GetComponent<CanvasGroup>().alpha = Mathf.Lerp(1, 0, t*1.5f);
            singleBonus.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
            if (!singleBonus.gameObject.activeSelf)
            {
                singleBonus.gameObject.SetActive(true);
            }
            yield return null;
        }

        inGamePlayersPanel.innerPlates[GameManager.instance.currentPlayer.playerid].UpdateBackSack();
        inGamePlayersPanel.innerPlates[GameManager.instance.currentPlayer.playerid].backSackButton.GetComponent<ScaleAnimation>().Play();

        Camera.main.GetComponent<BlurControl>().TurnBlurOff();
        singleBonus.gameObject.SetActive(false);
    }

    /// <summary>
    /// Reverse of UseBonus for a lost bonus. Panels close first; the image then grows from scale 0
    /// at the current player's backpack button to full size at the center, fades, refreshes the
    /// plate and advances the turn.
    /// </summary>
    public IEnumerator LooseBonus(WayPoint.BonusType _id)
    {
        AudioManager.instance.PlayOnce(AudioManager.instance.disappearance);
        GameManager.instance.uiManager.ClosePanels();
        singleBonus.GetComponent<BonusChild>().bonusName.text = string.Empty;
        singleBonus.GetComponent<BonusChild>().bonusImage.sprite = bonusSprites[(int)_id];
        singleBonus.transform.localScale = Vector3.one;
        singleBonus.GetComponent<CanvasGroup>().alpha = 1;
        float t = 0;
        Vector2 pos = RectTransformUtility.WorldToScreenPoint(uiCamera, inGamePlayersPanel.innerPlates[GameManager.instance.currentPlayer.playerid].backSackButton.transform.position);
        Vector2 anchor = new Vector2(pos.x / Screen.width, pos.y / Screen.height);
        yield return new WaitForSeconds(0.05f);
        Vector2 target = new Vector2(0.5f, 0.5f);
        while (t < 1)
        {
            t += Time.deltaTime*1.5f;
            RectTransform _imageHolder = singleBonus.gameObject.GetComponent<RectTransform>();
            Vector2 pos2 = Vector2.Lerp(anchor, target, t*1.5f);
            singleBonus.gameObject.GetComponent<RectTransform>().anchorMax = pos2;
            _imageHolder.anchorMin = pos2;
            singleBonus.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, t*1.5f);
            singleBonus.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
            if (!singleBonus.gameObject.activeSelf)
            {
                singleBonus.gameObject.SetActive(true);
            }
            yield return null;
        }
        t = 0;
        while (t < 1)
        {
            t += Time.deltaTime;
            singleBonus.GetComponent<CanvasGroup>().alpha = Mathf.Lerp(1, 0, t*1.5f);
            singleBonus.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
            if (!singleBonus.gameObject.activeSelf)
            {
                singleBonus.gameObject.SetActive(true);
            }
            yield return null;
        }
        inGamePlayersPanel.innerPlates[GameManager.instance.currentPlayer.playerid].UpdateBackSack();
        inGamePlayersPanel.innerPlates[GameManager.instance.currentPlayer.playerid].backSackButton.GetComponent<ScaleAnimation>().Play();
        Camera.main.GetComponent<BlurControl>().TurnBlurOff();
        singleBonus.gameObject.SetActive(false);
        GameManager.instance.MoveNextPlayer();
    }

    /// <summary>
    /// Flies the taken photo into the current player's album button after a 1.5 s pause.
    /// </summary>
    public IEnumerator HidePhoto()
    {
        yield return new WaitForSeconds(1.5f);
        AudioManager.instance.PlayOnce(AudioManager.instance.disappearance);
        GameObject photoHolder = singlePhoto.transform.parent.gameObject;
        float t = 0;
        Vector2 pos = RectTransformUtility.WorldToScreenPoint(uiCamera, inGamePlayersPanel.innerPlates[GameManager.instance.currentPlayer.playerid].albumButton.transform.position);
        Vector2 anchor = new Vector2(pos.x / Screen.width, pos.y / Screen.height);
        while (t < 1)
        {
            t += Time.deltaTime;

            RectTransform _imageHolder = photoHolder.gameObject.GetComponent<RectTransform>();
            // The start point is the holder's current anchorMin, read again each frame, so the
            // photo eases in toward the button rather than moving at a constant speed.
            Vector2 pos2 = Vector2.Lerp(photoHolder.gameObject.GetComponent<RectTransform>().anchorMin, anchor, t);
            photoHolder.gameObject.GetComponent<RectTransform>().anchorMax = pos2;
            _imageHolder.anchorMin = pos2;
            // Scale would reach zero at t = 1.1. When the loop stops at t = 1, the scale is about
            // 1 − 1/1.1 ≈ 0.09, and alpha is already 0.
            photoHolder.transform.localScale = Vector3.Lerp(Vector3.one, Vector3.zero, t/1.1f);
            photoHolder.GetComponent<CanvasGroup>().alpha = Mathf.Lerp(1, 0, t);
            photoHolder.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
            yield return null;
        }
        Camera.main.GetComponent<BlurControl>().TurnBlurOff();
        inGamePlayersPanel.innerPlates[GameManager.instance.currentPlayer.playerid].UpdatePhotoAlbum();
        inGamePlayersPanel.innerPlates[GameManager.instance.currentPlayer.playerid].albumButton.GetComponent<ScaleAnimation>().Play();

        // The first time CheckPhotosNumber holds for a player, the album opens once, guarded by
        // zooShown. On the second line it stays closed. Panels are not closed in this branch; a bot
        // closes the album by itself after two seconds, as it does a lost-photo album.
        if (GameManager.instance.CheckPhotosNumber())
        {
            photoHolder.gameObject.SetActive(false);
            if (!GameManager.instance.currentPlayer.zooShown)
            {
                GameManager.instance.currentPlayer.zooShown = true;
                if (!StateManager.instance.isSecondLine)
                {
                    ShowPhotoAlbum(GameManager.instance.currentPlayer.playerid);
                    if (!GameManager.instance.currentPlayer.ishuman)
                        GameManager.instance.botManager.Invoke("HidePhotoAlbum", 2f);
                }
            }

            GameManager.instance.MoveNextPlayer();
        }
        else
        {
            GameManager.instance.MoveNextPlayer();
            photoHolder.gameObject.SetActive(false);
            ClosePanels();
        }
    }

    #region PanelZooUI

    /// <summary>
    /// Restores normal time, undoing the pause from showPanelExitZoo.
    /// </summary>
    public void closePanelExitZoo()
    {
        {
            panelZooExit.SetActive(false);
            Time.timeScale = 1;
        }
    }

    /// <summary>
    /// A timeScale of 0 also freezes deltaTime-driven loops and WaitForSeconds waits in this
    /// class's coroutines until closePanelExitZoo runs.
    /// </summary>
    public void showPanelExitZoo()
    {
        {
            panelZooExit.SetActive(true);
            Time.timeScale = 0;
        }
    }

    #endregion

    #region LargePlayerUI

    /// <summary>
    /// Flies singleBonus from its current anchor to the current player's backpack button, shrinking
    /// and fading it, and hides the card panel first. The factor 1.5 × t with t += deltaTime / 1.5
    /// reaches 1 after 1 s, and the loop ends after 1.5 s.
    /// </summary>
    public IEnumerator HideBonus(bool showBackPack)
    {
        if (showBackPack)
        {
            yield return new WaitForSeconds(1);
        }
        singleBonus.GetComponent<BonusChild>().bonusName.text = string.Empty;
        float t = 0;
        Vector2 pos = RectTransformUtility.WorldToScreenPoint(uiCamera, inGamePlayersPanel.innerPlates[GameManager.instance.currentPlayer.playerid].backSackButton.transform.position);
        Vector2 anchor = new Vector2(pos.x / Screen.width, pos.y / Screen.height);
        card.gameObject.SetActive(false);
        yield return new WaitForSeconds(0.5f);
        AudioManager.instance.PlayOnce(AudioManager.instance.disappearance);
        while (t < 1)
        {
            t += Time.deltaTime/1.5f;
            RectTransform _imageHolder = singleBonus.gameObject.GetComponent<RectTransform>();
            Vector2 pos2 = Vector2.Lerp(singleBonus.gameObject.GetComponent<RectTransform>().anchorMin, anchor, t*1.5f);
            singleBonus.gameObject.GetComponent<RectTransform>().anchorMax = pos2;
            _imageHolder.anchorMin = pos2;
            singleBonus.transform.localScale = Vector3.Lerp(Vector3.one, Vector3.zero, t*1.5f);
            singleBonus.GetComponent<CanvasGroup>().alpha = Mathf.Lerp(1, 0, t*1.5f);
            singleBonus.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);

            yield return null;
        }

        inGamePlayersPanel.innerPlates[GameManager.instance.currentPlayer.playerid].UpdateBackSack();
        inGamePlayersPanel.innerPlates[GameManager.instance.currentPlayer.playerid].backSackButton.GetComponent<ScaleAnimation>().Play();
        Camera.main.GetComponent<BlurControl>().TurnBlurOff();
        singleBonus.gameObject.SetActive(false);
        // With showBackPack set, the turn is not advanced here; the backpack opens in state New.
        // Otherwise the turn advances and the panels close.
        if (showBackPack)
        {
            ShowBackPack(GameManager.instance.currentPlayer.playerid, BackPackUI.BackSackState.New);
        }
        else
        {
            GameManager.instance.MoveNextPlayer();
            GameManager.instance.uiManager.ClosePanels();
        }
    }

    /// <summary>
    /// Highlights the player at StateManager.playerQueueNumber with scale 0.6, full alpha and a
    /// visible backpack button. Other players get scale 0.4, alpha 0.5 and a hidden backpack
    /// button. Album buttons are changed only off the second line. innerPlates needs at least as
    /// many entries as GameManager.players.
    /// </summary>
    public void UpdatePlayerUI()
    {
        for (int i = 0; i < GameManager.instance.players.Count; i++)
        {
            if (i == StateManager.instance.playerQueueNumber)
            {
                inGamePlayersPanel.innerPlates[i].transform.localScale = Vector3.one * 0.6f;
                inGamePlayersPanel.innerPlates[i].GetComponent<CanvasGroup>().alpha = 1;
                inGamePlayersPanel.innerPlates[i].backSackButton.gameObject.SetActive(true);
                if (!StateManager.instance.isSecondLine)
                {
                    inGamePlayersPanel.innerPlates[i].albumButton.gameObject.SetActive(true);
                }
            }
            else
            {
                inGamePlayersPanel.innerPlates[i].transform.localScale = Vector3.one * 0.4f;
                inGamePlayersPanel.innerPlates[i].GetComponent<CanvasGroup>().alpha = 0.5f;
                inGamePlayersPanel.innerPlates[i].backSackButton.gameObject.SetActive(false);
                if (!StateManager.instance.isSecondLine)
                {
                    inGamePlayersPanel.innerPlates[i].albumButton.gameObject.SetActive(false);
                }
            }
            inGamePlayersPanel.innerPlates[i].gameObject.SetActive(true);
            inGamePlayersPanel.innerPlates[i].UpdateBackSack();
            inGamePlayersPanel.innerPlates[i].UpdatePhotoAlbum();
        }



    }

    #endregion

    public void DisplayInfo()
    {

    }

    public void EnableMove()
    {
        moveButton.gameObject.SetActive(true);
        dockCamButton.gameObject.SetActive(true);
    }

    public string[,] ReadAllInfo(TextAsset _infos)
    {
        // Returns the grid that CSVReader.SplitCsvGrid produces from the asset's text.
        return CSVReader.SplitCsvGrid(_infos.text);
    }

    private void Awake()
    {
        // playerName starts hidden.
        playerName.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Shows or hides the whole player plates row. Called with false by panel openers and with true
    /// by ClosePanels.
    /// </summary>
    public void SwitchPlayersUI(bool show)
    {
        inGamePlayersPanel.gameObject.SetActive(show);
    }

    /// <summary>
    /// Runs the 0.2 s turn banner on this component. HideTurn's StopAllCoroutines can cut it short.
    /// </summary>
    public void ShowSwitchTurn()
    {
        StartCoroutine(SwitchTurnUI());
    }

    /// <summary>
    /// When the banner is not showing, this hides its holder and stops every coroutine running on
    /// this UIManager. That includes UseBonus, LooseBonus, HidePhoto and HideBonus, whose closing
    /// steps then do not run. StopCube is started on cubeGenerator itself, so it is not affected by
    /// that stop.
    /// </summary>
    public void HideTurn()
    {
        if (!isTurnShown)
        {
            isTurnShown = false;
            isTurnShownGlobal = false;
            PlayerTurnPanel.transform.parent.gameObject.SetActive(false);
            StopAllCoroutines();
            GameManager.instance.cubeGenerator.gameObject.SetActive(true);
            if (GameManager.instance.cubeGenerator.gameObject.activeSelf)
            {
                if (GameManager.instance.cubeGenerator.isActiveAndEnabled)
                {
                    GameManager.instance.cubeGenerator.StartCoroutine(GameManager.instance.cubeGenerator.StopCube());
                }
            }
        }
        else
        {
            // While the banner is showing, only the flag is cleared and the decoration is hidden.
            // The holder stays until SwitchTurnUI turns it off.
            isTurnShown = false;
            PlayerTurnDecoration.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Shows the turn holder for 0.2 s, keeping both flags true for that time. On the first call it
    /// also clears GameManager.isFirst.
    /// </summary>
    public IEnumerator SwitchTurnUI()
    {
        GameObject turnHolder = PlayerTurnPanel.transform.parent.gameObject;
        turnHolder.SetActive(true);
        isTurnShown = true;
        isTurnShownGlobal = true;
        if (!GameManager.instance.isFirst)
        {
        }
        else
        {
            GameManager.instance.isFirst = false;
        }
        yield return new WaitForSeconds(0.2f);
        isTurnShown = false;
        turnHolder.SetActive(false);
        isTurnShownGlobal = false;
    }

    /// <summary>
    /// Opens the current player's album and places the glitch overlay on the slot for the lost
    /// photo's content. It then removes every photo card with that content; iterating over a
    /// ToArray copy allows removal from the list inside the loop. The click blocker stays on until
    /// later code clears it, and a bot closes the album through botManager after 2 s.
    /// </summary>
    internal void ShowLoosePhoto(PhotoCard rndPhotoLoose)
    {
        ShowPhotoAlbum(GameManager.instance.currentPlayer.playerid);
        photoalbum.glitch.transform.SetParent(photoalbum.singlePhoto[(int)rndPhotoLoose.imagecontent].transform, false);
        photoalbum.glitch.gameObject.SetActive(true);
        foreach (PhotoCard item in GameManager.instance.currentPlayer.album.photocards.ToArray())
        {
            if (item.imagecontent == rndPhotoLoose.imagecontent)
            {
                GameManager.instance.currentPlayer.album.photocards.Remove(item);
            }
        }
        photoalbum.glitch.GetComponent<Image>().color = Color.white;
        photoalbum.clickBlocker.gameObject.SetActive(true);
        if (!GameManager.instance.currentPlayer.ishuman)
        {
            GameManager.instance.botManager.Invoke("HideLoosePhotoAlbum", 2f);
        }
    }

    IEnumerator DoLoosePhoto()
    {
        // Blocks input through the EventSystem for the whole fade, and unblocks it before the turn
        // advances.
        EventSystem es = FindObjectOfType<EventSystem>();
        StaticMethods.BlockButtons(es, true);

        // Reopening the album goes through ClosePanels first, so an album that is already open is
        // counted again as an album achievement.
        ShowPhotoAlbum(GameManager.instance.currentPlayer.playerid);

        float _t = 0;
        // The glitch fades from white to clear over about 1 s of frame time, then is hidden and
        // the plate's album count is refreshed.
        while (_t < 1)
        {
            _t += Time.deltaTime;
            photoalbum.glitch.GetComponent<Image>().color = Color.Lerp(Color.white, Color.clear, _t);
            yield return null;
        }
        photoalbum.glitch.gameObject.SetActive(false);
        inGamePlayersPanel.innerPlates[GameManager.instance.currentPlayer.playerid].UpdatePhotoAlbum();
        inGamePlayersPanel.innerPlates[GameManager.instance.currentPlayer.playerid].albumButton.GetComponent<ScaleAnimation>().Play();
        StaticMethods.BlockButtons(es, false);
        GameManager.instance.MoveNextPlayer();
    }

    /// <summary>
    /// Entry point for the lost-photo fade. The coroutine runs on this component, so HideTurn's
    /// StopAllCoroutines stops it too.
    /// </summary>
    public void ActivateLoosePhoto()
    {
        StartCoroutine(DoLoosePhoto());
    }
}
