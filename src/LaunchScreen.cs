/*
 * Drives the launch screen's progress counter and opens the next scene once loading is done. Each
 * frame Update advances a hidden accumulator at a speed set by the internet state and turns it
 * into a 0 to 100 percent. While online, it holds the percent inside a band until the matching
 * text-download flag is set. At 100 with texts marked loaded, StartGame loads the scene, fades
 * this screen out and destroys it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LaunchScreen : MonoBehaviour {

	ServerApi ServApi;													// Ссылка на Загрузку данных с сервера
	public int sceneId = 2;												// Ссылка на следующую сцену
	public Text percents;												// Текст с процентами полоски загрузки
	public bool textsLoaded;											// Условие загрузки текстов

	/// <summary>
	/// Set at the start of StartGame; from then on Update stops advancing progress and cannot start
	/// the load again.
	/// </summary>
	bool loadingStarted;												// Условие инициированной загрузки уровня

	public bool textsPreLoading;										// Условие запущенной предварительной загрузки текстов

	public int percentsNumber;												// Текущее значение процентов загрузки

	public LoadTextsFromApi loadTextApi;
	public CheckConnection checkConnection;

	/// <summary>
	/// Progress accumulator; the shown percent is twice this value, rounded and clamped.
	/// </summary>
	float _t;

	void Awake(){
		ServApi = GetComponent<ServerApi>();
		loadTextApi = GetComponent<LoadTextsFromApi>();
		checkConnection = GetComponent<CheckConnection>();
		// Starts in the undetermined state until the offline test in Update or other code sets it.
		StateManager.instance.isInternet = Enums.IsInternet.none;
	}

	//================================================ ==================================

	public IEnumerator StartGame(){
		
		// Заканчиваем конфигурирование и разрешаем играть на данном устройстве
		StateManager.instance.isFirstRun = true;
		// StartCoroutine runs this body up to its first yield at once, so the flag is already true
		// when Update returns and no second StartGame is started.
		loadingStarted = true;
		
		// Загружаем указанный в ссылке уровень и соблюдаем очередность
		AsyncOperation async = SceneManager.LoadSceneAsync(sceneId, LoadSceneMode.Single);
		yield return async;
		
		//--------------------------------
		
		float t = 0;
		// Mathf.Lerp clamps t, so alpha ends at exactly 0 after about one second; the fade runs
		// only if this object outlives the single-mode scene load.
		while (t < 1.0f) {
			t += Time.deltaTime;
			GetComponent<CanvasGroup>().alpha = Mathf.Lerp(1, 0, t);
			yield return null;
		}
		LocaleManager.instance.isInit = true;
		Destroy(this.gameObject);
	}
	
	//================================================ ==================================
	
	void Update (){
		if(Input.GetKeyDown(KeyCode.Escape)){
			Application.Quit();
		}

		// Nothing advances until the database reports ready.
		if(!StateManager.instance.isInitDB){
			return;
		}
		
		// Если загрузка начата, то дальше не нужно проверять
		if(loadingStarted){
			return;
		}
		
		if(Application.internetReachability == NetworkReachability.NotReachable){
			StateManager.instance.isInternet = Enums.IsInternet.offline;

		}

		if(StateManager.instance.isInternet == Enums.IsInternet.online){
			
			// Each check freezes the percent in one band while its download flag is false; for
			// example at 30% with entry 3 unfinished, Update returns here. The last band is 84 to
			// 92.
			if(loadTextApi.CompleteUpdate[1]==false && percentsNumber >= 14 && percentsNumber < 21){
				return;
			}

			if(loadTextApi.CompleteUpdate[2]==false && percentsNumber >= 21 && percentsNumber < 28){
				return;
			}

			if(loadTextApi.CompleteUpdate[3]==false && percentsNumber >= 28 && percentsNumber < 35){
				return;
			}
			
			if(loadTextApi.CompleteUpdate[4]==false && percentsNumber >= 35 && percentsNumber < 42){
				return;
			}

			if(loadTextApi.CompleteUpdate[5]==false && percentsNumber >= 42 && percentsNumber < 49){
				return;
			}

			if(loadTextApi.CompleteUpdate[6]==false && percentsNumber >= 49 && percentsNumber < 56){
				return;
			}

			if(loadTextApi.CompleteUpdate[7]==false && percentsNumber >= 56 && percentsNumber < 63){
				return;
			}

			if(loadTextApi.CompleteUpdate[8]==false && percentsNumber >= 63 && percentsNumber < 70){
				return;
			}
			if(loadTextApi.CompleteUpdate[9]==false && percentsNumber >= 70 && percentsNumber < 77){
				return;
			}
			if(loadTextApi.CompleteUpdate[10]==false && percentsNumber >= 77 && percentsNumber < 84){
				return;
			}
			if(loadTextApi.CompleteUpdate[11]==false && percentsNumber >= 84 && percentsNumber < 93){
				return;
			}
		}
		
		// ===================
		// Проверка наличия интернета и его отсутствия
		
		if ((StateManager.instance.isInternet == Enums.IsInternet.none) && (percentsNumber < 13)) {
			// While the state is undetermined the counter creeps up to 13% and then stops until
			// the state changes or texts are marked loaded.
			_t += 0.05f;
		}
		else if((StateManager.instance.isInternet == Enums.IsInternet.offline)||textsLoaded){
			// Offline, or texts already loaded: four times faster, and textsLoaded is forced so
			// that reaching 100 starts the game.
			_t +=0.2f;
			textsLoaded = true;
		}
		else if((StateManager.instance.isInternet == Enums.IsInternet.online)){
			_t +=0.05f;
		}
		
		// Example: _t of 6.5 gives 13%. At 0.05 per frame, reaching 100 takes 1000 frames; at 0.2
		// per frame it takes 250.
		percentsNumber = Mathf.Clamp(Mathf.RoundToInt(_t*2.0f), 0, 100);
		percents.text = string.Format("{0}%", percentsNumber);
		
		if(percentsNumber == 100 && textsLoaded)
			StartCoroutine(StartGame());
			// Запускаем основной уровень
		
		if(!textsPreLoading){
			// Runs once, after the first progress step, so the connection check and downloads
			// begin only after the database is ready.
			textsPreLoading = true;
			StartCoroutine(checkConnection.CheckConnectInternet(2.5f,12000));			// проверка подключения к интернету
			loadTextApi.StartLoadText();
		}
		
	}
}
