/*
 * Shows one player's name, backpack sticker count, photo album count and achievement stars. The
 * values are read from GameManager's players list at playerId. Start fills everything once, and
 * the Update and Init methods can be called again to refresh parts of it.
 */
using UnityEngine;
using UnityEngine.UI;

public class InnerPlate : MonoBehaviour
{
    public Text playerName;


    public Text backSackNumber;
    public Text albumNumber;

    public Button backSackButton;
    public Button albumButton;

    public int playerId;

    public GameObject[] stars;
    public Text levelName;

    /// <summary>
    /// Shows one star per achievement level, up to five. The level name is hidden at level 0.
    /// </summary>
    public void Init()
    {
        if (playerId < GameManager.instance.players.Count)
        {
            AchievementManager.Achievement data = GameManager.instance.players[playerId].achievement;

            for (int j = 0; j < 5; j++)
            {
                stars[j].SetActive(j < (int)data.level);
            }

            levelName.enabled = (int)data.level > 0;
            levelName.text = Locale.GetLocalized("level_" + ((int)data.level).ToString());
        }

    }

    public void UpdateBackSack()
    {
        if (GameManager.instance.players[playerId].backpack != null)
        {
            backSackNumber.text = GameManager.instance.players[playerId].backpack.stickers.Count.ToString();
        }
    }

    /// <summary>
    /// Counts how many of the content types 0 to 6 appear at least once in the album, not the total
    /// number of cards. For example, cards with contents 0, 0 and 3 give 2. On the second line the
    /// text is not updated.
    /// </summary>
    public void UpdatePhotoAlbum()
    {
        if (!StateManager.instance.isSecondLine)
        {
            int count = 0;
            if (GameManager.instance.players[playerId].album != null)
            {
                for (int i = 0; i < 7; i++)
                {

                    foreach (PhotoCard pc in GameManager.instance.players[playerId].album.photocards)
                    {
                        if ((int)pc.imagecontent == i)
                        {
                            count++;
                            break;
                        }

                    }
                }
            }
            albumNumber.text = count.ToString();
        }
    }

    public void Start()
    {
        // A plate with no matching player returns early and leaves its texts unset.
        if (playerId >= GameManager.instance.players.Count)
        {
            return;
        }
        playerName.text = GameManager.instance.players[playerId].Playername;
        UpdatePhotoAlbum();
        UpdateBackSack();

        Init();



        playerName.gameObject.SetActive(true);
    }
}
