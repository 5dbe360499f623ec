/*
 * Represents one sticker tile in the backpack. Init takes its sprite, title and description from
 * the bonus type's integer value. Clicks are ignored on the second line. A tile showing its green
 * circle triggers the bonus action. Any other tile toggles its own description and closes every
 * other tile's.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SingleBonusUI : MonoBehaviour, IPointerClickHandler
{

    public Image bonusImage;
    public Text bonusName;
    public Text bonusDescription;
    public GameObject descriptionPanel;
    public GameObject indexImage;
    public Text indexNumber;
    public BackPackUI backPack;
    public Image circleGreen;
    public Image circleRed;


    public void OnPointerClick(PointerEventData eventData)
    {
        if (StateManager.instance.isSecondLine)
            return;
        if(circleGreen.gameObject.activeSelf)
        {
            GameManager.instance.GetComponent<BonusActionManager>().DoBonusAction();
        }
        else
        {
            // The state is read before the loop because the loop also hides this tile. A click on
            // an open description therefore closes it rather than reopening it.
            bool isShow = descriptionPanel.activeSelf;
            foreach (SingleBonusUI sb in backPack.innerStickers)
            {
                sb.HideDescription();
            }
            if(!isShow)
                ShowDescription();
        }
 
    }

    public void Init(WayPoint.BonusType bonusType)
    {
        // bonusSprites is indexed by the enum's integer value, so the array must follow the
        // BonusType order.
        bonusImage.sprite = GameManager.instance.uiManager.bonusSprites[(int)bonusType];
        bonusName.text = Locale.GetLocalized("bonus_title_" + (int)bonusType);
        bonusDescription.text =  Locale.GetLocalized("bonus_desc_"  + (int)bonusType);
        
    }

    public void ShowDescription()
    {
        descriptionPanel.SetActive(true);
    }

    public void HideDescription()
    {
        descriptionPanel.SetActive(false);
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
