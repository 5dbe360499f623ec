/*
 * While a blocker is shown, waits 0.7 s after being enabled, then opens the help panel that
 * matches the device and removes the blocker.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class FirstHelpControllerUI : MonoBehaviour
{
    public GameObject block;

    public GameObject panelInfo;
    public GameObject panelInfoIphone;

    void OnEnable()
    {
        block.SetActive(true);
        StartCoroutine(startPanel());
    }

    IEnumerator startPanel()
    {
        yield return new WaitForSeconds(0.7f);
        if (StateManager.instance.isIPhone)
        {
            panelInfoIphone.SetActive(true);
        }
        else
        {
            panelInfo.SetActive(true);
        }
        block.SetActive(false);
    }
}
