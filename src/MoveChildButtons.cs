using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The settings button: pressing it opens or closes its child buttons (home, sound, achievements,
/// encyclopedia). It also holds the camera zoom button and opens the additive Achievements and
/// Enciclopedia scenes.
/// </summary>
public class MoveChildButtons : MonoBehaviour
{
    public Button zoomButton;
    /// <summary>
    /// Shown on zoomButton while the camera is docked over the whole board.
    /// </summary>
    public Sprite zoomOutSprite;
    /// <summary>
    /// Shown on zoomButton while the camera follows the current piece.
    /// </summary>
    public Sprite zoomInSprite;

    public GameObject[] childButtons;
    public GameObject homeButton;

    private bool isShown;
    private bool homeOnly;

    /// <summary>
    /// The settings button's handler.
    /// </summary>
    public void SwitchButtons()
    {
        AudioManager.instance.PlayOnce(AudioManager.instance.clickSound);
        if (isShown)
        {
            HideButtons();
            return;
        }
        foreach (GameObject child in childButtons)
        {
            child.SetActive(true);
        }
        isShown = true;
    }

    /// <summary>
    /// Closes the child buttons. After ShowHome the home button stays.
    /// </summary>
    public void HideButtons()
    {
        foreach (GameObject child in childButtons)
        {
            child.SetActive(homeOnly && child == homeButton);
        }
        isShown = false;
    }

    /// <summary>
    /// At the end of a game only the way home is left: the child buttons and the zoom button go,
    /// and the home button stays shown.
    /// </summary>
    public void ShowHome()
    {
        homeOnly = true;
        HideButtons();
        zoomButton.gameObject.SetActive(false);
        homeButton.SetActive(true);
    }

    /// <summary>
    /// zoomOut is the camera state being switched to: true for docked over the board.
    /// </summary>
    public void SetZoomSprites(bool zoomOut)
    {
        zoomButton.image.sprite = zoomOut ? zoomOutSprite : zoomInSprite;
    }

    /// <summary>
    /// Opens an overlay scene ("Achievements" or "Enciclopedia") over the current one. The current
    /// scene's name is kept in StateManager.previousScene, which the overlay's CloseAll makes
    /// active again.
    /// </summary>
    public void OpenScene(string sceneName)
    {
        StateManager.instance.previousScene = SceneManager.GetActiveScene().name;
        SceneManager.LoadScene(sceneName, LoadSceneMode.Additive);
    }
}
