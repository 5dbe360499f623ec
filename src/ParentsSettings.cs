/*
 * Controls the parent settings screen. On Awake it fetches question and set totals from a web API
 * into two labels. Its handlers set a URL state, show the kid-lock panel and call Init on
 * CodDostupa.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Networking;

public class ParentsSettings : MonoBehaviour {

    public enum UrlState
    {
        None,
        Marketing,
        RateUs,
        CustomUser
    }

    public UrlState urlState;
    public string marketingurl = string.Empty;
    public Text countQuestion;
    public Text countSets;

    public GameObject panelKidLock;
    public Button SettingsButton;

    void Start()
    {
        urlState = UrlState.None;
        panelKidLock.SetActive(false);
    }

    private void Awake()
    {
        StartCoroutine(getQuestion());
    }
    private IEnumerator getQuestion()
    {
        // The labels show a placeholder until the request finishes, and they keep it if the
        // request fails.
        countQuestion.text = "+";
        countSets.text = "+";
        UnityWebRequest www = UnityWebRequest.Get("https://webmarketing.boardquiz.example/api.php?getQuestionAndSets");
        yield return www.Send();

        if (www.isError)
        {
            Debug.Log(www.error);
        }
        else
        {
            // The body is parsed as JSON into SummaryCount, and its COUNT_QUESTION and COUNT_SETS
            // strings are copied into the labels unchanged.
            SummaryCount curObject = JsonUtility.FromJson<SummaryCount>(www.downloadHandler.text);
            countQuestion.text = curObject.COUNT_QUESTION;
            countSets.text = curObject.COUNT_SETS;
        }
        www.Dispose();
    }

    public void ClickedSocialButton()
    {
        // Acts on the ParentsSettings attached to the main camera, which need not be this
        // instance, then opens that instance's kid-lock panel.
        var parentsSettings = Camera.main.GetComponent<ParentsSettings>();
        parentsSettings.urlState = ParentsSettings.UrlState.CustomUser;
        parentsSettings.ShowParentControl();
        Debug.Log("Clicked");
    }

    public void ShowParentControl()
    {
        panelKidLock.gameObject.SetActive(true);
        Camera.main.GetComponent<CodDostupa>().Init();
    }
}
