/*
 * Counts down from 10 once per second, starting a second after Start, and updates the label each
 * tick. At zero it activates the webview object and stops the repeating call, so the view appears
 * about ten seconds after Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class TopSceneManager : MonoBehaviour 
{

    public GameObject webview;
    public Text countDownText;
    int countDown = 10;

    void Start()
    {
        InvokeRepeating("Show", 1, 1);
    }

    void Show()
    {
        countDown--;
        countDownText.text = "Show web view in " + countDown + "s";
        if (countDown == 0)
        {
            webview.SetActive(true);
            CancelInvoke();
        }
    }
}
