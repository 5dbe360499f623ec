/*
 * Fills one row of an achievement list. It shows the player's name, lights stars up to the level
 * and sets the level label. Plates are shown bright or faded from gotAchievements, and the row's
 * place comes from its position among its siblings.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SingleAchievementUI : MonoBehaviour
{

    public Text playerName;
    public Text playerNumber;
    public GameObject[] stars;
    public Text levelName;
    public Image[] achivementPlates;
    public List<AchievementElement> achivementElements;



    public void Init(AchievementManager.Achievement achievement)
    {
        playerName.text = achievement.playerName;
        for (int starIndex = 0; starIndex < 5; starIndex++)
        {
            // A star shows when its index is below the level, so level 3 lights stars 0, 1 and 2.
            // stars needs at least five entries.
            stars[starIndex].SetActive((starIndex < ((int)achievement.level)));
        }
        // At level 0 the label is hidden, but its text is still set to the level_0 key.
        levelName.enabled = (int)achievement.level > 0;
            levelName.text = Locale.GetLocalized("level_" + (int)achievement.level);

        for (int platesIndex = 0; platesIndex < achivementPlates.Length; platesIndex++)
        {
            // gotAchievements needs at least as many entries as there are plates. A plate without
            // the achievement drops to 0.3 alpha, and its first child icon drops to 0.8.
            achivementPlates[platesIndex].color = achievement.gotAchievements[platesIndex] ? Color.white : new Color(1f, 1f, 1f, .3f);
            achivementPlates[platesIndex].transform.GetChild(0).GetComponent<Image>().color = achievement.gotAchievements[platesIndex] ? Color.white : new Color(1f, 1f, 1f, .8f);
            // Each Init call appends, so calling Init again adds the same elements to the list a
            // second time.
            achivementElements.Add(achivementPlates[platesIndex].GetComponent<AchievementElement>());
        }

        UpdatePlace();  
    }

    public void hideAchievementElementActive()
    {
        foreach (AchievementElement achElement in achivementElements)
            achElement.hideActiveObject();
    }

    public void UpdatePlace()
    {
        // Sibling index 0 shows as place "1", so reordering the rows changes the number after
        // UpdatePlace runs.
        playerNumber.text = (transform.GetSiblingIndex() + 1).ToString();
    }
}
