/*
 * A button that cycles one player's difficulty setting and shows its localized name. The label is
 * refreshed whenever the object is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class DifficultyUI : MonoBehaviour
{
    public int playerNumber;

    public Text btnText;

    public Player.Difficulty currentDifficulty;

    /// <summary>
    /// Indexed by the difficulty's numeric value, so its order must match the Player.Difficulty
    /// enum.
    /// </summary>
    string[] difficultyKeys = { "supereasy", "easy", "medium", "hard" };

    void OnEnable()
    {
        SetDifficulty(currentDifficulty);
    }

    public void SwitchDifficulty()
    {
        // Steps to the next enum value and wraps. With four values, 3 becomes 0.
        currentDifficulty = (Player.Difficulty)((((int)currentDifficulty) + 1) % System.Enum.GetNames(typeof(Player.Difficulty)).Length);
        SetDifficulty(currentDifficulty);
        StartCoroutine(StaticMethods.RotatePlate(transform, 0.5f));
    }

    public void SetDifficulty(Player.Difficulty _difficulty)
    {
        btnText.text = Locale.GetLocalized(difficultyKeys[(int)_difficulty]).ToUpper();
        currentDifficulty = _difficulty;
    }

}
