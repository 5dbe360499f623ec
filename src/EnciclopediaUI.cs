/*
 * Runs the encyclopedia scene, which is loaded alongside another scene. Start makes it the active
 * scene, fills a list with one entry per localized chapter and pauses the game. Clicking an entry
 * fills the info panel with that chapter and its picture. CloseAll hands control back to the scene
 * named in StateManager.previousScene and resumes time.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class EnciclopediaUI : MonoBehaviour
{
    public GameObject listPanel;
    public GameObject infoPanel;
    public Transform listHolder;

    public GameObject listPanelElement;

    private int lastId = -1;

    // Start is called before the first frame update
    void Start()
    {
        SceneManager.SetActiveScene(SceneManager.GetSceneByName("Enciclopedia"));
        infoPanel.SetActive(false);

        for (int i = 0; i < LocaleManager.instance.enciclopedia.infoChapters.Count; i++)
        {
            // Each entry gets its chapter picture from Resources under PhotoQuestions, its name,
            // and its index as Id.
            GameObject listElement = Instantiate(listPanelElement);
            listElement.GetComponent<ListPanelElement>().mainPic.texture = Resources.Load<Texture2D>("PhotoQuestions/" + LocaleManager.instance.enciclopedia.infoChapters[i].photo);
            listElement.GetComponent<ListPanelElement>().mainText.text = LocaleManager.instance.enciclopedia.infoChapters[i].name;
            listElement.GetComponent<ListPanelElement>().Id = i;
            // Passing false keeps the prefab's local layout instead of its world position when
            // parented.
            listElement.transform.SetParent(listHolder, false);
            // listElement is declared inside the loop, so each listener captures its own entry and
            // opens the matching chapter.
            listElement.GetComponent<Button>().onClick.AddListener(() => OpenInfoPanel(listElement.GetComponent<ListPanelElement>().Id, listElement.GetComponent<ListPanelElement>().mainPic.texture as Texture2D));
            if (i == 0)
            {
                // Clicking the first entry in code shows chapter 0 as soon as the scene opens.
                listElement.GetComponent<Button>().onClick.Invoke();
            }
            
        }

        listPanel.SetActive(true);
        // Time scale 0 pauses the game underneath until CloseAll sets it back to 1.
        Time.timeScale = 0;
    }
    public void OpenInfoPanel(int id,Texture2D texture)
    {
        infoPanel.GetComponent<InsideInfoUI>().Init(LocaleManager.instance.enciclopedia.infoChapters[id], texture,StateManager.instance.isMetric);
        infoPanel.SetActive(true);
    }
    public void ReloadInfoPanel()
    {
        infoPanel.GetComponent<InsideInfoUI>().Reload(StateManager.instance.isMetric);
    }
    private void OnEnable()
    {
        AudioManager.instance.PlayOnce(AudioManager.instance.clickSound);
        var paramsMenu = new Dictionary<string, object>();
        paramsMenu["Level_name"] = StateManager.instance.previousScene;
        Analytics.CustomEvent("Enciclopedia_opened", paramsMenu);
    }
    public void CloseAll()
    {
        GameObject soundButton = GameObject.FindGameObjectWithTag("soundbutton");
        if (soundButton != null)
        {
            soundButton.GetComponent<SwitchSound>().CheckSound();
        }
        
        // previousScene must be read here, before it is cleared two lines below.
        SceneManager.SetActiveScene(SceneManager.GetSceneByName(StateManager.instance.previousScene));
        SceneManager.UnloadScene("Enciclopedia");
        StateManager.instance.previousScene = null;
        Time.timeScale = 1;
    }

}
