/*
 * Shows player statistics as three drill-down panels: all players, then the games of one player,
 * then the per-question answers of one game. Picking a row stores its ids in fields that the next
 * level's query reads, so ViewStatisticsLvl2 must run before ViewStatisticsLvl3 for that level to
 * use the right player. Every rebuild first clears all three row containers. EnablePanel shows one
 * entry of panelStatic at a time.
 */
using UnityEngine;
using UnityEngine.UI;

public class ManageStatistics : MonoBehaviour {

	[Header("Main Statistics")]
	public GameObject lineStatics;
	public GameObject parentStatics;

	[Header("Second Statistics")]
	public Text playerName;
	public GameObject lineStaticsSecond;
	public GameObject parentStaticsSecond;

	[Header("Thrid Statistics")]
	public Text playerNameThrid;
	public Text infoThrid;
	public GameObject lineStaticsThrid;
	public GameObject parentStaticsThrid;

	[Header("Other")]
	public GameObject[] panelStatic;
	public GameObject lineSplits;
	/// <summary>
	/// This filter flag is passed to the level-two query. After SetLastGame sets it, it stays set
	/// until it is changed again.
	/// </summary>
	private bool lastGame;
	private int idPlayerStatistic;
	private int idGameStatistic;
	private string strPlayerName;
	private string strSets;
	private string strDiff;

	/// <summary>
	/// Clears all three containers, not just the one about to be filled. Unity destroys at the end
	/// of the frame, so each loop sees a fixed childCount.
	/// </summary>
	private void DestroyStatics() {
		/* Panel 1 */
		if (parentStatics.transform.childCount > 0) {
			for (int i=0;i<parentStatics.transform.childCount;i++) {
				GameObject items = parentStatics.transform.GetChild(i).gameObject;
				Destroy(items);
			}
		}

		/* Panel 2 */
		if (parentStaticsSecond.transform.childCount > 0) {
			for (int i=0;i<parentStaticsSecond.transform.childCount;i++) {
				GameObject items = parentStaticsSecond.transform.GetChild(i).gameObject;
				Destroy(items);
			}
		}

		/* Panel 3 */
		if (parentStaticsThrid.transform.childCount > 0) {
			for (int i=0;i<parentStaticsThrid.transform.childCount;i++) {
				GameObject items = parentStaticsThrid.transform.GetChild(i).gameObject;
				Destroy(items);
			}
		}
	}

	private void DisablePanel() {
		foreach (GameObject objPanel in panelStatic) {
			objPanel.SetActive(false);
		}
	}

	/// <summary>
	/// Columns per row are 0 statistic id, 1 player id, 2 name, 3 locale, 4 game count and 5 top
	/// score. Only the ids are parsed; the rest reach the row as text.
	/// </summary>
	private void ResetViewStaticsLvl1() {
		DestroyStatics();
		string[,] allUserSatistic = SqliteManager.instance.GetAllUserStatistics();
		for (int i=0;i<allUserSatistic.GetLength(0);i++) {
			int idStatistic = int.Parse(allUserSatistic[i,0]);
			int idPlayer = int.Parse(allUserSatistic[i,1]);
			string namePlayer = allUserSatistic[i,2];
			string locatePlayer = allUserSatistic[i,3];
			string countGames = allUserSatistic[i,4];
			string topScore = allUserSatistic[i,5];

			GameObject statics = Instantiate(lineStatics);
			statics.transform.SetParent(parentStatics.transform);

			GameObject lineSplit = null;
			// Separators go only between rows, so n rows get n - 1 separators.
			if (i != (allUserSatistic.GetLength(0)-1)) {
				lineSplit = Instantiate(lineSplits);
				lineSplit.transform.SetParent(parentStatics.transform);
				lineSplit.transform.localScale = new Vector3(1f, 1f, 1f);
			}

			var e = statics.GetComponent<ElementStatistics>();
			e.Init(idPlayer, idStatistic, namePlayer, locatePlayer, countGames, topScore, lineSplit, delegate {
				ViewStatisticsLvl2(idPlayer, namePlayer);
			});
			statics.transform.localScale = new Vector3(1f, 1f, 1f);
		}
	}

	private void ResetViewStaticsLvl2() {
		DestroyStatics();
		// Reads lastGame and idPlayerStatistic, which SetLastGame and ViewStatisticsLvl2 set
		// beforehand.
		string[,] allUserSatistic = SqliteManager.instance.GetAllUserStatisticsLvl2(lastGame, idPlayerStatistic);
		for (int i=0;i<allUserSatistic.GetLength(0);i++) {
			int idStatistic = int.Parse(allUserSatistic[i,0]);
			int idGame = int.Parse(allUserSatistic[i,1]);
			int idLang = int.Parse(allUserSatistic[i,2]);
			int idDiff = int.Parse(allUserSatistic[i,3]);
			string titleSets = allUserSatistic[i,4];
			string diffSets = allUserSatistic[i,5];
			string score = allUserSatistic[i,6];

			GameObject statics = Instantiate(lineStaticsSecond);
			statics.transform.SetParent(parentStaticsSecond.transform);

			GameObject lineSplit = null;
			if (i != (allUserSatistic.GetLength(0)-1)) {
				lineSplit = Instantiate(lineSplits);
				lineSplit.transform.SetParent(parentStaticsSecond.transform);
				lineSplit.transform.localScale = new Vector3(1f, 1f, 1f);
			}

			var statict = statics.GetComponent<ElementStatisticsLvl2>();
			// Clicking a row opens level three for that game and passes the language id so the
			// header can show the language name.
			statict.Init(idGame, idStatistic, idLang, idDiff, titleSets, diffSets, score, lineSplit, delegate {
				ViewStatisticsLvl3(idGame, idLang, titleSets);
			});
			statics.transform.localScale = new Vector3(1f, 1f, 1f);
		}
	}

	private void ResetViewStaticsLvl3() {
		DestroyStatics();
		string[,] allSetsSatistic = SqliteManager.instance.GetAllUserStatisticsLvl3(idGameStatistic, idPlayerStatistic);
		Debug.Log("allSets::"+allSetsSatistic.GetLength(0)+"::"+allSetsSatistic.GetLength(1));
		// Columns 0 to 2 are integer flags for the correct answer and the two incorrect answers.
		// Columns 3 to 10 alternate text and photo for the question and the three answers. Init
		// takes the texts, then the photos, then the flags. Level-three rows get no separators.
		for (int i=0;i<allSetsSatistic.GetLength(0);i++) {
			bool isCorrect = System.Convert.ToBoolean(int.Parse(allSetsSatistic[i,0]));
			bool isIncorrectOne = System.Convert.ToBoolean(int.Parse(allSetsSatistic[i,1]));
			bool isIncorrectTwo = System.Convert.ToBoolean(int.Parse(allSetsSatistic[i,2]));
			string question = allSetsSatistic[i,3];
			string questionPhoto = allSetsSatistic[i,4];
			string answerCorrect = allSetsSatistic[i,5];
			string answerCorrectPhoto = allSetsSatistic[i,6];
			string answerIncorrect = allSetsSatistic[i,7];
			string answerIncorrectPhoto = allSetsSatistic[i,8];
			string answerIncorrectTwo = allSetsSatistic[i,9];
			string answerIncorrectTwoPhoto = allSetsSatistic[i,10];

			GameObject statics = Instantiate(lineStaticsThrid);
			statics.transform.SetParent(parentStaticsThrid.transform);

			var statict = statics.GetComponent<ElementStatisticsLvl3>();
			statict.Init(question, answerCorrect, answerIncorrect, answerIncorrectTwo, questionPhoto, answerCorrectPhoto, answerIncorrectPhoto, answerIncorrectTwoPhoto, isCorrect, isIncorrectOne, isIncorrectTwo);
			statics.transform.localScale = new Vector3(1f, 1f, 1f);
		}
	}

	/// <summary>
	/// Rebuilds level one or level two before showing it. Any other id only switches panels.
	/// </summary>
	public void BackTo(int id) {
		if (id == 0) {
			ResetViewStaticsLvl1();
		} else if (id == 1) {
			ResetViewStaticsLvl2();
		}
		EnablePanel(id);
	}

	/// <summary>
	/// panelStatic must hold an entry at idPanel; all the others are hidden first.
	/// </summary>
	public void EnablePanel(int idPanel) {
		DisablePanel();
		panelStatic[idPanel].SetActive(true);
	}

	public void SetLastGame(bool isGame) {
		lastGame = isGame;
		ResetViewStaticsLvl2();
	}

	/* lvl2 */

	public void ViewStatisticsLvl2(int idPlayer, string name) {
		strPlayerName = name;
		playerName.text = strPlayerName;
		idPlayerStatistic = idPlayer;
		ResetViewStaticsLvl2();
		EnablePanel(1);
	}

	/* lvl3 */

	public void ViewStatisticsLvl3(int idGame, int idLang, string sets) {

		// Maps language ids 1 to 4 to their locale keys and any other id to "lang_ru", so idLang 7
		// gives "lang_ru". The header then reads the set title, a space and the localized text.
		string stringLocale = "lang_en";
        switch (idLang)
        {
            case 1: stringLocale = "lang_en"; break;
            case 2: stringLocale = "lang_de"; break;
            case 3: stringLocale = "lang_se"; break;
            case 4: stringLocale = "lang_by"; break;
            default: stringLocale = "lang_ru"; break;
        }
		infoThrid.text = sets+" "+Locale.GetLocalized(stringLocale);
		playerNameThrid.text = strPlayerName;
		idGameStatistic = idGame;
		Debug.Log("idGame::"+idGame+"::"+idPlayerStatistic);
		ResetViewStaticsLvl3();
		EnablePanel(2);
	}

	/// <summary>
	/// Each enable starts again at level one.
	/// </summary>
	void OnEnable() {
		EnablePanel(0);
		ResetViewStaticsLvl1();
	}

	void OnDisable() {
		DestroyStatics();
	}

}
