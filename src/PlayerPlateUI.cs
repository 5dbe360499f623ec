/*
 * Controls one seat's plate in the setup menu and fills its avatar, name, colour and difficulty
 * widgets from a Player through Init. Choosing a dropdown entry either locks the name field to a
 * stored name or clears it for typing, then asks MenuControllerUI to rebuild every dropdown. The
 * error border shows while the name is empty and blinks when start validation fails.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class PlayerPlateUI : MonoBehaviour
{
    public Button btnHuman;
    public InputField inputPlayerName;
    public Button btnAvatar;
    public Button btnDifficulty;
    public Player initPlayer;
    public Dropdown selectPlayerDropDown;
    public Image errorLineBorder;
    public MenuControllerUI menuController;
    public int playerNumber = 0;
    /// <summary>
    /// Kept so that a later edit or selection can stop the blinking.
    /// </summary>
    Coroutine playAnimError = null;


    /// <summary>
    /// Pushes the player's sex, name, colour index and difficulty into the plate's child components
    /// and hides the error border.
    /// </summary>
    public void Init(Player player)
    {
        this.btnHuman.gameObject.GetComponent<PlayerStateUI>().SetState(player.sex);

        inputPlayerName.text = player.Playername;

        this.btnAvatar.gameObject.GetComponent<FishkaStateUI>().SetColor(player.colourId);

        this.btnDifficulty.gameObject.GetComponent<DifficultyUI>().SetDifficulty(player.difficulty);

        initPlayer = player;
        errorLineBorder.gameObject.SetActive(false);
    }

    /// <summary>
    /// Toggles the border every 0.5 s and ends visible after 3 s.
    /// </summary>
    IEnumerator PlayAnimateError()
    {
        errorLineBorder.gameObject.SetActive(true);
        yield return new WaitForSeconds(.5f);
        errorLineBorder.gameObject.SetActive(false);
        yield return new WaitForSeconds(.5f);
        errorLineBorder.gameObject.SetActive(true);
        yield return new WaitForSeconds(.5f);
        errorLineBorder.gameObject.SetActive(false);
        yield return new WaitForSeconds(.5f);
        errorLineBorder.gameObject.SetActive(true);
        yield return new WaitForSeconds(.5f);
        errorLineBorder.gameObject.SetActive(false);
        yield return new WaitForSeconds(.5f);
        errorLineBorder.gameObject.SetActive(true);
    }

    public void PlayAnimataionError()
    {
        playAnimError=StartCoroutine(PlayAnimateError());
    }

    void StopAnimataionError()
    {
        if (playAnimError!=null)
        {
            StopCoroutine(playAnimError);
        }
    }

    /// <summary>
    /// Value 0 is the add_player entry: the field is cleared, made editable and focused. Any other
    /// value copies that option's text and locks the field.
    /// </summary>
    public void SelectFromTheDropdown(int value)
    {
        StopAnimataionError();
        errorLineBorder.gameObject.SetActive(false);
        if (value == 0)
        {            
            inputPlayerName.text = string.Empty;

            inputPlayerName.interactable = true;
            EventSystem.current.SetSelectedGameObject(inputPlayerName.gameObject);

        }
        else
        {
            inputPlayerName.interactable = false;
            inputPlayerName.text = selectPlayerDropDown.options[value].text;
        }

        StartCoroutine(menuController.dropDownRefresh());
    }

    /// <summary>
    /// The value parameter is ignored; the check reads the field text, trimmed.
    /// </summary>
    public void OnValueChanged(string value)
    {
        StopAnimataionError();
        if (inputPlayerName.text.Trim().Length == 0)
        {
            errorLineBorder.gameObject.SetActive(true);
        }
        else
        {
            errorLineBorder.gameObject.SetActive(false);
        }
        
    }


}
