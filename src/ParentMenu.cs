/*
 * Drives a tab bar in which each button shows one window, bolds its own text and takes the
 * highlight colour while all other buttons are reset. Awake selects tab 0, wires the home button
 * to load the launch scene and hides the offline panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ParentMenu : MonoBehaviour {

	public Color[] buttonColor;
	public Button[] buttonMenu;
	public GameObject[] mainWindow;
	public GameObject panelOfflineMode;
    public Button homeBtn;

	void Awake() {
        ClickButton(0);
		homeBtn.onClick.AddListener(()=>{
            CloseAll();
        });
        panelOfflineMode.SetActive(false);
		for (int i = 0; i < buttonMenu.Length; i++) {
			// Copying i gives each listener its own index. Capturing i itself would give every
			// button the final loop value.
			int id = i;
			buttonMenu[i].onClick.AddListener(()=> {
				ClickButton(id);
			});
		}
	}

	private void DisableMenu() {
		foreach (GameObject obj in mainWindow) {
			obj.gameObject.SetActive(false);
		}
	}

	private void DisableBoldText() {
		for (int i=0; i<buttonMenu.Length; i++) {
			buttonMenu[i].GetComponent<TopPanelParentMenu>().SetTextBold(false);
		}
	}

	public void ClickButton(int number) {
		Debug.Log("clickButton:"+ number);

		DisableMenu();
        DisableBoldText();
        ResetColorButton();

        buttonMenu[number].GetComponent<TopPanelParentMenu>().SetTextBold(true);

        // Button 1 opens no window but calls ClickedAddNewSets on the WebCustomUser on this
        // object. Buttons 2 and 3 map to windows 1 and 2.
        switch (number) {
            case 0: mainWindow[0].SetActive(true); break;
            case 1: this.GetComponent<WebCustomUser>().ClickedAddNewSets();break;
            case 2: mainWindow[1].SetActive(true); break;
            case 3: mainWindow[2].SetActive(true); break;
        }

		SetColorButton(buttonMenu[number], buttonColor[1]);
	}

	private void SetColorButton(Button but, Color clr) {
		but.GetComponent<Image>().color = clr;
	}

	private void ResetColorButton() {
		foreach (Button but in buttonMenu) {
			SetColorButton(but, buttonColor[0]);
		}
	}

	public void CloseAll() {
		SceneManager.LoadScene("LaunchScreen", LoadSceneMode.Single);
	}

	public void ResetLoadPanel() {
		SceneManager.LoadScene("ParentUserCustom", LoadSceneMode.Single);
	}

	/// <summary>
	/// The offline panel appears after the delay, measured in scaled game time.
	/// </summary>
	public void LoadOfflineMode(float time = 0.01f) {
		StartCoroutine(LoadOffline(time));
	}
	IEnumerator LoadOffline(float time = 0.01f) {
		yield return new WaitForSeconds(time);
		panelOfflineMode.SetActive(true);
	}

}
