/*
 * Shows the level-up popup. Start fills in the player name, a random congratulation and the
 * localized level name, hides them, and starts a coroutine that reveals them in turn along with
 * stars for the level reached. GameManager.isClosed is false while the popup is open and becomes
 * true once CloseAll unloads the LevelGot scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GotLevelUI : MonoBehaviour
{
    public Text playerName;
    public Text congratsText;
    public GameObject[] stars;
    public Text levelName;

    private int selectedId;

    private void Awake()
    {
        GameManager.instance.isClosed = false;
    }

    void Start()
    {
        playerName.text = GameManager.instance.currentPlayer.Playername;

        selectedId = (int)AchievementManager.instance.currentLevel;// Get current level. 

        // levelName.text gets localized text from localization database. Using level key is - "level_" + currentLevel;
        levelName.text = Locale.GetLocalized("level_" + selectedId.ToString());
        
        
        //Set all stars disabled
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].SetActive(false);
        }
        // Random.Range(1, 4) gives 1, 2 or 3, choosing congrats_1 to congrats_3.
        congratsText.text = Locale.GetLocalized("congrats_" + Random.Range(1, 4).ToString());
        playerName.gameObject.SetActive(false);
        congratsText.gameObject.SetActive(false);
        levelName.gameObject.SetActive(false);
        StartCoroutine(ShowAchievement());
    }

    public IEnumerator ShowAchievement()
    {
        // Time must run here because WaitForSeconds counts scaled time and would not finish at
        // scale 0.
        Time.timeScale = 1;
        AudioManager.instance.PlayOnce(AudioManager.instance.levelUp);
        congratsText.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        playerName.gameObject.SetActive(true);
        for (int i = 0; i < stars.Length; i++)
        {
            // Star i shows when i is below the level number; level 2 shows stars 0 and 1, waiting
            // one frame after each.
            stars[i].SetActive(i < selectedId);
            if (stars[i].activeSelf)
            {
                yield return null;
            }
        }
        yield return new WaitForSeconds(0.5f);
        levelName.gameObject.SetActive(true);
        
        // Freezes the game behind the popup until CloseAll restores scale 1.
        Time.timeScale = 0;

        yield return new WaitForSeconds(0.3f); 
    }
    public void CloseAll()
    {
        GameManager.instance.isClosed = true;
        SceneManager.UnloadScene("LevelGot");
        Time.timeScale = 1;
    }
}
