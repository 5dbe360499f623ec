using UnityEngine;

/// <summary>
/// On the main camera: photo mode once the view is framed. It is switched on when the blur of the
/// photo view ends and off when the camera leaves photo mode. While it is on, the shutter button
/// is shown and HideFromCamera keeps the board sprites hidden.
/// </summary>
public class PhotoControl : MonoBehaviour
{
    void OnEnable()
    {
        GetComponent<CameraControl>().clickButton.gameObject.SetActive(true);
        // Bots press the shutter themselves through the bot manager.
        if (!GameManager.instance.currentPlayer.ishuman)
        {
            GameManager.instance.botManager.TakePhoto();
        }
    }

    void OnDisable()
    {
        GetComponent<CameraControl>().clickButton.gameObject.SetActive(false);
    }
}
