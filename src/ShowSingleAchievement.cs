/*
 * Plays the announcement of a single achievement for the current player. Start fills the texts,
 * hides every element, then starts ShowAchievement, which reveals them in timed steps and leaves
 * the game paused with timeScale 0. CloseAll unloads the scene, restores timeScale and asks the
 * player's achievement to CheckLevel. GameManager.isClosed is false while this scene is up and
 * true again after CloseAll.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class ShowSingleAchievement : MonoBehaviour {
    public Text playerName;
    public Text achievementText;
    public Text youGotText;
    public Text congratsText;
    public Image panelAchievements;
    public GameObject[] medals;
    public GameObject greenMark;
    int selectedId;
	// Use this for initialization
	void Awake() 
    {
        GameManager.instance.isClosed = false;
        panelAchievements.gameObject.SetActive(false);
	}

    void Start()
    {
        playerName.text = GameManager.instance.currentPlayer.Playername;
        selectedId = (int)AchievementManager.instance.currentAchievement;
        // selectedId indexes both achievementNames here and the medals array later, so both must
        // follow the order of the achievement values.
        achievementText.text = Locale.GetLocalized(AchievementsUI.achievementNames[selectedId]);
        // Random.Range with ints excludes the upper bound, so the key is congrats_1, congrats_2 or
        // congrats_3.
        congratsText.text = Locale.GetLocalized("congrats_" + Random.Range(1, 4));

        playerName.gameObject.SetActive(false);
        congratsText.gameObject.SetActive(false);
        achievementText.gameObject.SetActive(false);
        youGotText.gameObject.SetActive(false);
        greenMark.gameObject.SetActive(false);

        for (int i = 0; i < medals.Length; i++)
        {
            medals[i].SetActive(false);
        }



        StartCoroutine(ShowAchievement());

    }
	
	public IEnumerator ShowAchievement() {
		
        // WaitForSeconds counts scaled time, so timeScale must be above zero here or the timed
        // reveal would never advance.
        Time.timeScale = 1;
        panelAchievements.gameObject.SetActive(true);
        AudioManager.instance.PlayOnce(AudioManager.instance.badgeSound);
        playerName.gameObject.SetActive(true);
        congratsText.gameObject.SetActive(true);
        youGotText.gameObject.SetActive(true);
        yield return new WaitForSeconds(1.042f);

        for (int i = 0; i < medals.Length; i++)
        {
            // Only the medal whose index equals selectedId stays visible; all others are turned
            // off.
            medals[i].SetActive(i == selectedId);
        }


        yield return new WaitForSeconds(.350f);
        greenMark.gameObject.SetActive(true);
        achievementText.gameObject.SetActive(true);
        // The game is paused from here until CloseAll sets timeScale back to 1.
        Time.timeScale = 0;

        yield return new WaitForSeconds(.377f);



    }

    public void CloseAll()
    {
        UnityEngine.SceneManagement.SceneManager.UnloadScene("SingleAchievement");
        Time.timeScale = 1;
        GameManager.instance.isClosed = true;
        GameManager.instance.currentPlayer.achievement.CheckLevel();
    }
}
