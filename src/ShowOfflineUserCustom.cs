/*
 * On start, marks which question set is in use. That is the stored active set when its id is
 * positive and its language matches the current locale; otherwise option one is checked and panel
 * two is hidden.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ShowOfflineUserCustom : MonoBehaviour {

	public Text titleSetsOne;
	public Text titleSetsTwo;
	public GameObject checkedOne;
	public GameObject checkedTwo;
	public GameObject unCheckedOne;
	public GameObject unCheckedTwo;
	public GameObject PanelTwo;

	void Start() {
		CheckQuestionVersion setsLocal = SqliteManager.instance.GetActiveSets();
		titleSetsTwo.text = setsLocal.title_sets;

		// Both fields arrive as strings, and int.Parse throws if either is not numeric.
		if ( (int.Parse(setsLocal.id_sets) > 0) && (int.Parse(setsLocal.lang) == (int) Locale.LocaleFolder) ) {
			PanelTwo.SetActive(true);

			checkedTwo.gameObject.SetActive(true);
			unCheckedTwo.gameObject.SetActive(false);
		} else {
			PanelTwo.SetActive(false);
			checkedOne.gameObject.SetActive(true);
			unCheckedOne.gameObject.SetActive(false);
		}
	}

	public void CloseAll() {
		SceneManager.LoadScene("LaunchScreen", LoadSceneMode.Single);
	}
}
