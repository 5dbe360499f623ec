using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The photo album panel: one slot per PhotoCard.ImageContent. A slot shows the player's photo of
/// that animal, or stays dimmed and empty while the player has none.
/// </summary>
public class PhotoAlbumUI : MonoBehaviour
{
    /// <summary>
    /// Indexed by the ImageContent value, so the order must follow the enum.
    /// </summary>
    public RawImage[] singlePhoto;

    /// <summary>
    /// Laid over the slot of a photo being lost; UIManager moves, shows and fades it.
    /// </summary>
    public Image glitch;

    /// <summary>
    /// Covers the album while a lost photo is shown, so the slots cannot be clicked.
    /// </summary>
    public Image clickBlocker;

    /// <summary>
    /// With several photos of one animal, the latest is shown. A photo kept without a texture (one
    /// from a continued game) shows the game's default photo of that animal.
    /// </summary>
    public void PreparePhotoAlbum(Player _player)
    {
        for (int i = 0; i < singlePhoto.Length; i++)
        {
            PhotoCard shown = null;
            foreach (PhotoCard card in _player.album.photocards)
            {
                if ((int)card.imagecontent == i)
                {
                    shown = card;
                }
            }

            if (shown == null)
            {
                singlePhoto[i].texture = null;
                singlePhoto[i].color = new Color(1f, 1f, 1f, 0.2f);
            }
            else
            {
                singlePhoto[i].texture = (shown.imageTexture != null) ? shown.imageTexture : GameManager.instance.uiManager.defaultPhotos[i];
                singlePhoto[i].color = Color.white;
            }
        }
    }
}
