/*
 * Chooses between two sets of player plates depending on whether the game is on the second line.
 * The chosen set is copied into innerPlates and the other set is destroyed in Awake. Start then
 * removes plates without a player, tints the remaining ones with the player colours and hides them
 * before asking the UI manager to refresh.
 */
using UnityEngine;
using UnityEngine.UI;

public class InGamePlayersPanel : MonoBehaviour
{

    public GameObject[] heads;


    public InnerPlate[] fisrtPlates;

    public InnerPlate[] secondPlates;

    public InnerPlate[] innerPlates;

    /// <summary>
    /// This runs in Awake, so innerPlates is already filled before Start, here or on other objects,
    /// uses it.
    /// </summary>
    void Awake()
    {
        if (!StateManager.instance.isSecondLine)
        {
            for (int i = 0; i < fisrtPlates.Length; i++)
            {
                innerPlates[i] = fisrtPlates[i];
            }
            for (int i = 0; i < secondPlates.Length; i++)
            {
                Destroy(secondPlates[i].gameObject);
            }
        }
        else
        {
            for (int i = 0; i < secondPlates.Length; i++)
            {
                innerPlates[i] = secondPlates[i];
            }
            for (int i = 0; i < fisrtPlates.Length; i++)
            {
                Destroy(fisrtPlates[i].gameObject);
            }
        }
    }

    void Start()
    {
        for (int i = 0; i < innerPlates.Length; i++)
        {
            // A plate whose index has no matching player is destroyed. With two players, plates 2
            // and up go.
            if (i >= GameManager.instance.players.Count)
            {
                Destroy(innerPlates[i].gameObject);
            }
            else
            {
                // On the first line both the backpack and album buttons take the player colour; on
                // the second line only the backpack button does.
                if (!StateManager.instance.isSecondLine)
                {
                    Image img = innerPlates[i].backSackButton.GetComponent<Image>();
                    Color col = GameManager.instance.players[i].colour;
                    innerPlates[i].albumButton.GetComponent<Image>().color = col;
                    img.color = col;
                }
                else
                {
                    innerPlates[i].backSackButton.GetComponent<Image>().color = GameManager.instance.players[i].colour;
                }
                innerPlates[i].gameObject.SetActive(false);
            }
        }

        GameManager.instance.uiManager.UpdatePlayerUI();
    }
}
