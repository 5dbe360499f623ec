using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// End-of-game panel naming the winner. On the main line the photo booth fills winImages with
/// three shots of the winner's piece.
/// </summary>
public class PanelWinnerUI : MonoBehaviour
{
    public Text playerName;

    /// <summary>
    /// Needs at least three entries, one for each photo booth shot.
    /// </summary>
    public RawImage[] winImages;

    public void ShowWinner(Player _player)
    {
        playerName.text = _player.Playername;
        gameObject.SetActive(true);
    }
}
