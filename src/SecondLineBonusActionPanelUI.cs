/*
 * Sets up the bonus-action panel for the current player. It works out how many stickers the
 * waypoint's bonus needs and whether the player falls short. A player who falls short is sent to
 * ShowPenalty, which shows the matching front card in the chance panel. Otherwise it opens the
 * backpack and reveals the choice widgets. Either way BonusActionManager.isSecondClick ends up
 * true. Disable runs on Awake and on every disable, so the widgets start hidden each time the
 * panel comes back.
 */
using UnityEngine;
using UnityEngine.UI;
public class SecondLineBonusActionPanelUI : MonoBehaviour 
{

    public UIManager UImanag;
    public ChancePanelUI ChanceUI ;
    public Button leftButton;
    public Button rightButton;
    public Text leftImageName;
    public Text rightImageName;
    public Image leftImage;
    public Image rightImage;
    public Text mainText;
    public GameObject bigButton;
    public GameObject middleButton;
    public GameObject panelImage;

    void Awake() 
    {
        Disable();
    }

    void OnDisable()
    {
        Disable();
    }

    void Disable()
    {
        leftButton.gameObject.SetActive(false);
        rightButton.gameObject.SetActive(false);
        middleButton.SetActive(false);
        bigButton.gameObject.SetActive(false);
        middleButton.gameObject.SetActive(false);
        panelImage.SetActive(false);
        mainText.gameObject.SetActive(false);
        gameObject.GetComponent<Image>().enabled = false;
    }

    public void PreparePanel(WayPoint wp, string bonusText)
    {
        mainText.text = Locale.GetLocalizedDialog(bonusText);
        Debug.Log("MainText::" + mainText.text + "::" + bonusText);
        int stickersNeeded = 0;
        // stickersNeeded is how many stickers the bonus needs: 1, 2 or 3. Any other type leaves it at 0.
        switch (wp.bonusNeeded)
        {
            case WayPoint.BonusType.Nut:
                stickersNeeded = 1;
                break;
            case WayPoint.BonusType.Nuts2:
                stickersNeeded = 2;
                break;           
            case WayPoint.BonusType.Nuts3:
                stickersNeeded = 3;
                break;
        }

        
        // A penalty applies with fewer stickers than needed. Once the player's waypoint number is
        // past zooExitNumber, the bar is ten stickers higher. For example, with Nuts2 (2 needed) a
        // player past the exit holding 5 stickers is penalised, since 5 < 12.
        bool penalty = GameManager.instance.currentPlayer.backpack.stickers.Count < stickersNeeded ||
            (GameManager.instance.currentPlayer.waypoint.number > GameManager.instance.field.zooExitNumber && GameManager.instance.currentPlayer.backpack.stickers.Count < stickersNeeded +10);

        // The characters of bonusText from index 12 on must form an integer, or Substring or
        // int.Parse throws. The rebuilt key becomes the big button's text, which ShowPenalty later
        // copies into the chance panel.
        bonusText="Bonus action penalty "+ int.Parse(bonusText.Substring(12));
        bigButton.GetComponentInChildren<Text>().text = Locale.GetLocalizedDialog(bonusText);
        if (penalty)
        {
            ShowPenalty(wp.number);
            return;
        }
        else
        {
            // The backpack opens in ThreeCard state when the player already holds a sticker of the
            // needed bonus type, and in FourCard state otherwise.
            UImanag.ShowBackPack(GameManager.instance.currentPlayer.playerid, GameManager.instance.currentPlayer.backpack.stickers.Contains(wp.bonusNeeded) ?
                 BackPackUI.BackSackState.ThreeCard : BackPackUI.BackSackState.FourCard);
            leftButton.gameObject.SetActive(true);
            rightButton.gameObject.SetActive(true);
            middleButton.SetActive(true);
            middleButton.gameObject.SetActive(true); 
            panelImage.SetActive(true);
            mainText.gameObject.SetActive(true);
            gameObject.GetComponent<Image>().enabled = true;

            GameManager.instance.GetComponent<BonusActionManager>().isSecondClick = true;
        }






    }

    /// <summary>
    /// Relies on PreparePanel having set the big button text first. wpNumber indexes
    /// frontCardsSprites directly, so the list needs an entry for every waypoint number passed in.
    /// The same sprite goes to both the card indicator and the chance picture.
    /// </summary>
    public void ShowPenalty(int wpNumber)
    {
        Disable();
        Image img = ChanceUI.chancePic;
        Sprite frontSprite = GameManager.instance.field.pl.frontCardsSprites[wpNumber].gameObject.GetComponent<SpriteRenderer>().sprite;
        GameManager.instance.uiManager.cardIndicator.spriteIndicator.sprite = frontSprite;
        img.sprite = frontSprite;
        ChanceUI.message.text = bigButton.GetComponentInChildren<Text>().text;
        ChanceUI.gameObject.SetActive(true);
        GameManager.instance.GetComponent<BonusActionManager>().isSecondClick = true;
    }

}
