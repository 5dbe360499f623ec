/*
 * Lets a player pick a token colour from the menu controller's palette, skipping colours other
 * players already hold. The choice is recorded in menuController.selectedColors at this player's
 * index.
 */
using UnityEngine;
using UnityEngine.UI;

public class FishkaStateUI : MonoBehaviour
{
    public MenuControllerUI menuController;

    public int playerNumber;
    public int initColorNumber;

    public int currentcolorNumber;

    /// <summary>
    /// A preset colour of -1 or below means none was given, so the next free colour is picked
    /// instead. The preset branch leaves selectedColors unchanged.
    /// </summary>
    void Start()
    {
        if (initColorNumber > -1)
        {
            gameObject.GetComponent<Button>().image.color = menuController.fishkaColors[initColorNumber];
            currentcolorNumber = initColorNumber;
        }
        else
        {
            NextColor();
        }
    }

    public void SetColor(int _number)
    {
        initColorNumber = _number;
        gameObject.GetComponent<Button>().image.color = menuController.fishkaColors[_number];
        currentcolorNumber = _number;
        print(menuController.selectedColors + " and " + playerNumber);
        menuController.selectedColors[playerNumber] = currentcolorNumber;
    }

    /// <summary>
    /// Moves to the next palette index, wrapping at the end, and recurses past any index found in
    /// selectedColors, this player's own entry included. With four colours, current 1 and selected
    /// {1, 2, -1, -1}, index 2 is taken, so it returns 3.
    /// </summary>
    int selectColor(int _number)
    {
        int nextNumber = (_number + 1) % menuController.fishkaColors.Length;
        print("before " + nextNumber);
        foreach (int color in menuController.selectedColors)
        {
            if (nextNumber == color || nextNumber == -1)
            {
                nextNumber = selectColor(nextNumber);
                break;
            }
        }
        return nextNumber;


    }

    public void NextColor()
    {
        int nextNumber = selectColor(currentcolorNumber);
        gameObject.GetComponent<Button>().image.color = menuController.fishkaColors[nextNumber];
        currentcolorNumber = nextNumber;
        menuController.selectedColors[playerNumber] = currentcolorNumber;
        StartCoroutine(StaticMethods.RotatePlate(transform, 0.5f));
    }
}
