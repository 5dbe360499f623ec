/*
 * Lists the current locale's question sets as rows under parentSets and lets the user make one
 * active through a confirm dialog or delete one. Rows are rebuilt from the database on enable and
 * destroyed on disable. elemList tracks the shown rows so the active marker can be cleared across
 * all of them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class ManageSets : MonoBehaviour {

	[Header("Main")]
	public GameObject lineSets;
	public GameObject lineSplits;
	public GameObject parentSets;

	[Header("Other")]
	public GameObject dialogPanel;
	public Button dialogAccept;
	public Button dialogCancel;

	[HideInInspector]
	public List<ElementSets> elemList;

	/// <summary>
	/// Unity defers Destroy to the end of the frame, so childCount stays fixed while this loop
	/// runs.
	/// </summary>
	private void DestroyView() {
		if (parentSets.transform.childCount > 0) {
			for (int i=0;i<parentSets.transform.childCount;i++) {
				GameObject items = parentSets.transform.GetChild(i).gameObject;
				Destroy(items);
			}
		}
	}

	private void ResetViewSets() {
		DestroyView(); elemList.Clear();
		string[,] allSets = SqliteManager.instance.GetAllInfoSetsByLang((int)Locale.LocaleFolder);
		// Column 3 is an integer flag where any nonzero value means active. A separator follows
		// every row except the last, so three sets give two separators.
		for (int i=0; i < allSets.GetLength(0); i++) {
			int idSets = int.Parse(allSets[i,0]);
			string name = allSets[i,1];
			int countQuestion = int.Parse(allSets[i,2]);
			bool isActive = System.Convert.ToBoolean(int.Parse(allSets[i,3]));

			GameObject lineSet = Instantiate(lineSets);
			lineSet.transform.SetParent(parentSets.transform);
			GameObject lineSplit = null;
			if (i != (allSets.GetLength(0)-1)) {
				lineSplit = Instantiate(lineSplits);
				lineSplit.transform.SetParent(parentSets.transform);
				lineSplit.transform.localScale = new Vector3(1f, 1f, 1f);
			}

			var cloneSets = lineSet.GetComponent<ElementSets>();
			elemList.Add(cloneSets);
			// idSets and cloneSets are declared inside the loop, so each row's callbacks capture
			// their own values.
			cloneSets.Init(idSets, name, countQuestion.ToString(), (int) Locale.LocaleFolder, isActive, lineSplit, delegate {
				ViewDialogMessage(idSets, cloneSets);
			},
			delegate {
				DeleteSets(idSets, cloneSets);
			});
			lineSet.transform.localScale = new Vector3(1f, 1f, 1f);
		}
	}

	private void DeactiveSets() {
		foreach (ElementSets sets in elemList) {
			sets.btnSet.image.sprite = sets.sprChecked[0];
		}
	}

	public void ViewDialogMessage(int idSets, ElementSets elemSets) {
		dialogPanel.SetActive(true);
		// Clearing first makes the shared dialog act only for the row that opened it.
		dialogAccept.onClick.RemoveAllListeners();
		dialogCancel.onClick.RemoveAllListeners();
		dialogAccept.onClick.AddListener(delegate {
			SetActiveSets(idSets, elemSets);
		});
		dialogCancel.onClick.AddListener(delegate {
			dialogPanel.SetActive(false);
		});
	}

	public void SetActiveSets(int idSets, ElementSets elemSets) {
		dialogPanel.SetActive(false);
		SqliteManager.instance.SetActiveSets(idSets, (int) Locale.LocaleFolder);
		DeactiveSets();
		elemSets.btnSet.image.sprite = elemSets.sprChecked[1];
	}

	public void DeleteSets(int idSets, ElementSets elemSets) {
		SqliteManager.instance.DeleteSets(idSets);

		// The row's sprite shows whether the deleted set was active. If it was, the whole list
		// reloads from the database; otherwise only this row and its lineObj are removed.
		if (elemSets.btnSet.image.sprite == elemSets.sprChecked[1]) {
			ResetViewSets();
		} else {
			elemList.Remove(elemSets);
			Destroy(elemSets.lineObj);
			Destroy(elemSets.gameObject);
		}
	}

	void OnEnable() {
		ResetViewSets();
	}

	void OnDisable() {
		DestroyView();
	}
}
