/*
 * Shows the achievement list as a separate scene on top of another, with the game paused while it
 * is open. Start makes this scene active, has AchievementManager load and sort the achievements,
 * fills one row per entry by reusing the template row and cloning it, and then sets timeScale to
 * 0. CloseAll reactivates the scene named in StateManager.previousScene, unloads this scene and
 * resumes time. OnEnable reports the opening with that previous scene name, so previousScene has
 * to be set before this opens, and it is cleared only on close.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.Analytics;

public class AchievementsUI : MonoBehaviour {

    /// <summary>
    /// Localization keys indexed by the id passed to ShowDescription; there are 27 entries, so an
    /// id outside 0 to 26 throws.
    /// </summary>
    public static string[] achievementNames = {
        "photo_level1", "answer_level1", "victory_level1", "open_rucksack", "open_photoalbum", "return_level1",
        "photo_level2", "answer_level2", "victory_level2", "footsteps_1", "under_tree_1", "return_level2",
        "photo_level3", "answer_level3", "victory_level3", "footsteps_2", "under_tree_2", "return_level3",
        "photo_level4", "answer_level4", "victory_level4", "return_level4",
        "photo_level5", "answer_level5", "victory_level5", "all_photo_park", "return_level5"
    };

    public void CloseAll() {
        SceneManager.SetActiveScene(SceneManager.GetSceneByName(StateManager.instance.previousScene));
        SceneManager.UnloadScene("Achievements");
        // Cleared only after it has been used to pick the scene to reactivate.
        StateManager.instance.previousScene = null;
        Time.timeScale = 1f;
    }

    public Text description;

    public void ShowDescription(int id) {
        description.enabled = true;
        description.text = Locale.GetLocalized(achievementNames[id]);
    }

    public SingleAchievementUI singleUI;

    public List<SingleAchievementUI> arrSingleUI;

    void OnEnable() {
        AudioManager.instance.PlayOnce(AudioManager.instance.clickSound);
        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict["Level_name"] = StateManager.instance.previousScene;
        Analytics.CustomEvent("Achievements_opened", dict);
    }

    void Start() {
        SceneManager.SetActiveScene(SceneManager.GetSceneByName("Achievements"));
        description.enabled = false;
        AchievementManager.instance.LoadAllAchievements();
        AchievementManager.instance.SortAchivements();
        // With no achievements the template row is hidden and the loop below never runs.
        if (AchievementManager.instance.currentAchievements.Count == 0) {
            singleUI.gameObject.SetActive(false);
        }
        for (int i = 0; i < AchievementManager.instance.currentAchievements.Count; i++) {
            // Index 0 reuses the template row already in the scene, and every later row is a clone
            // parented beside it, so arrSingleUI ends with one row per achievement in sorted
            // order.
            if (i == 0) {
                singleUI.Init(AchievementManager.instance.currentAchievements[i]);
                arrSingleUI.Add(singleUI);
                continue;
            }
            GameObject go = Instantiate(singleUI.gameObject);
            go.transform.SetParent(singleUI.transform.parent, false);
            SingleAchievementUI sau = go.GetComponent<SingleAchievementUI>();
            arrSingleUI.Add(sau);
            sau.Init(AchievementManager.instance.currentAchievements[i]);
        }
        Canvas.ForceUpdateCanvases();
        Time.timeScale = 0f;
    }

    public void hideAllAchievement() {
        foreach (SingleAchievementUI single in arrSingleUI) {
            single.hideAchievementElementActive();
        }
    }

}
