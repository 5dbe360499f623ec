using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Side choice inside the zoo loop while the album is incomplete. The left button walks the roll
/// forward and the right button walks it back; both cells were flashed just before.
/// </summary>
public class PanelZooUI : MonoBehaviour
{
    public Button leftButton;
    public Button rightButton;

    /// <summary>
    /// What each side's landing cell holds: the ImageContent value of a photo cell, -2 for a cat in
    /// the sack (which a ParkExit cell also gives while the album is incomplete), -1 for anything
    /// else.
    /// </summary>
    public int leftAnimalId;
    public int rightAnimalId;

    public void PreparePanel(WayPoint _wp, int _steps)
    {
        WayPoint left = _wp;
        WayPoint right = _wp;
        for (int i = 0; i < Mathf.Abs(_steps); i++)
        {
            left = left.nextPoint;
            right = right.previousPoint;
        }
        leftAnimalId = CellOutcome(left);
        rightAnimalId = CellOutcome(right);

        gameObject.SetActive(true);
        // Bots pick a side themselves through the bot manager.
        if (!GameManager.instance.currentPlayer.ishuman)
        {
            GameManager.instance.botManager.PickZooMove();
        }
    }

    /// <summary>
    /// The buttons' handler: true for the left button, false for the right one.
    /// </summary>
    public void ChooseSide(bool leftSide)
    {
        gameObject.SetActive(false);
        GameManager.instance.MoveZoo(leftSide);
    }

    private int CellOutcome(WayPoint _wp)
    {
        switch (_wp.waypointtype)
        {
            case WayPoint.WayPointType.Photo:
                return (int)_wp.imageContent;
            case WayPoint.WayPointType.CatInTheSack:
            case WayPoint.WayPointType.ParkExit:
                return -2;
            default:
                return -1;
        }
    }
}
