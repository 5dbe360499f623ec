using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Analytics;
using System.Collections;
using UnityEngine.SceneManagement;

public class CodDostupa : MonoBehaviour {

	
	/// <summary>
	/// Static, so entered digits are shared across all instances. Update resets both after a
	/// correct answer, Init for every new sum.
	/// </summary>
	public static int TotalDec = 0;							// Вводимые десятки ответа
	public static int TotalDigit = 0;						// Вводимые единицы ответа
	public GameObject BgMusicHolder;						// Ссылка на звуковой трек игры

	/// <summary>
	/// The expected answer. Update compares it with TotalDec*10+TotalDigit every frame.
	/// </summary>
	int Total;												// Кондовый замок. Вычисляет реальный ответ
	int firstNumber;										// Первое слагаемое
	int secondNumber;										// Второе слагаемое

	/// <summary>
	/// Always two characters; a space means an empty tens or units position.
	/// </summary>
	string rightSide = "  ";								// Введенный пользователем ответ

	public GameObject bigPanel;								// Компонент панели где расположен замок из цифр
	public Button closeButton;								// Кнопка закрытия малоиспользуемого замка
	public Text topText;									// Текст Замка с слагаемыми и вводом
	public List<Button> numberButtons;						// Список кнопок

	public UniWebView webView;


	void OnEnable() {
		webView.OnReceivedMessage += OnReceivedMessage;
	}
	
	void OnDisable() {
		webView.OnReceivedMessage -= OnReceivedMessage;
	}

	//================================================ ==================================

	// Прогрузка основных компонентов и первичных настроек

	void Start(){

		BgMusicHolder = GameObject.Find("Bg_audio");			// Ссылка на звуковой трек игры

		//--------------------------------
		// Подключение кнопок замка
		
		numberButtons[0].onClick.AddListener( () => {InsertNum( numberButtons[0].name);});
		numberButtons[1].onClick.AddListener( () => {InsertNum( numberButtons[1].name);});
		numberButtons[2].onClick.AddListener( () => {InsertNum( numberButtons[2].name);});
		numberButtons[3].onClick.AddListener( () => {InsertNum( numberButtons[3].name);});
		numberButtons[4].onClick.AddListener( () => {InsertNum( numberButtons[4].name);});
		numberButtons[5].onClick.AddListener( () => {InsertNum( numberButtons[5].name);});
		numberButtons[6].onClick.AddListener( () => {InsertNum( numberButtons[6].name);});
		numberButtons[7].onClick.AddListener( () => {InsertNum( numberButtons[7].name);});
		numberButtons[8].onClick.AddListener( () => {InsertNum( numberButtons[8].name);});
		numberButtons[9].onClick.AddListener( () => {InsertNum( numberButtons[9].name);});

		// Ревизия кнопки в виде крестика (стереть)

		numberButtons[10].onClick.AddListener( () => {InsertNum( numberButtons[10].name);}); 
		
		// Кнопка, которая закрывает замок

		bigPanel.GetComponent<Button>().onClick.AddListener( () => {HideCanvas();});
		
		// Кнопка закрытия замка
		closeButton.onClick.AddListener( () => {HideCanvas();});
		
		// Init builds a new sum each time the gate is set up.
		Init();
	}
	
	public void Init () {

		Analytics.CustomEvent("ParentControll", new Dictionary<string, object> {
			{ "isOpen", "Open parent controll" }
		});

		// Обнуляем ответ

		rightSide = "  " ;
		TotalDec = TotalDigit = 0;

		// ===================
		// Случайное получение чисел для замка
		
		int firstChisl =  Random.Range(2, 10);				// Получаем случайные десятки первого слагаемого
		// Random.Range with ints excludes the maximum: tens 2..9, units 1..9, addend 4..9.
		int secondChisl = Random.Range(1, 10);				// Получаем случайные единицы первого слагаемого
		
		int thirdChisl = Random.Range(4, 10);				// Получаем второе слагаемое
		
		// Если единицы и второе слагаемое равны, уменьшаем второе слагаемое
		if (secondChisl == thirdChisl) {					
			// This keeps the addend different from the units digit, so it lies in 3..9.
			thirdChisl -= 1;		
		}			

		// Вычитаем второе слагаемое из исходного числа, получая первое слагаемое
		Total = firstChisl*10 + (secondChisl) - (thirdChisl);
		
		// Разбиваем первое слагаемое на десятки и единицы
		
		firstChisl = Total/10;
		// The original two-digit number, 21..99, becomes the answer. For example, 5,3,7 gives
		// first addend 46 and prompt "46 + 7 = " with answer 53.
		secondChisl = Total%10;
		
		// Ответ замка - сумма первого и второго слагаемых
		
		Total = firstChisl*10 + (secondChisl) + thirdChisl;
		
		// Вносим данные в виде целевых чисел замка в переменные
		firstNumber = firstChisl*10 + (secondChisl);
		secondNumber = thirdChisl;
		
		// Отображаем текст замка
		UpdateText();
	}

	/// <summary>
	/// Runs after a correct answer. With a non-empty marketingurl it opens the web view or the
	/// rating link by urlState; otherwise it opens parent settings.
	/// </summary>
	IEnumerator PrepareLocker(float _t) {

		Analytics.CustomEvent("ParentControll", new Dictionary<string, object> {
			{ "isPrepareLocker", "success" }
		});
				
		yield return new WaitForSeconds(_t);
		
		if (Camera.main.GetComponent<ParentsSettings>().marketingurl!= string.Empty){
			if (Camera.main.GetComponent<ParentsSettings>().urlState == ParentsSettings.UrlState.Marketing){
				
				Analytics.CustomEvent("Marketing_element", new Dictionary<string, object> {
					{ "Marketing_clicked", "Link_opened" }
				});
				
				HideCanvas();
				webView.Show();
				yield return null;
			}
			else if (Camera.main.GetComponent<ParentsSettings>().urlState == ParentsSettings.UrlState.RateUs){
				
				Application.OpenURL(Camera.main.GetComponent<ParentsSettings>().marketingurl);
				
				SqliteManager.instance.UpdateRateUsClicked (true);

				Analytics.CustomEvent("Rate_Us", new Dictionary<string, object> {
					{ "RateUs_clicked", "Rate_opened" }
				});
				
				HideCanvas();
				yield return null;
			}		
		}
		else{
			HideCanvas();
			LoadParentUserCustom();
			yield return null;
		}
	}
	
	public void LoadParentUserCustom (){
		SceneManager.LoadScene("ParentUserCustom", LoadSceneMode.Single);
	}
	
	public void HideCanvas (){
		// Clearing the URL means the next solved gate goes to parent settings unless a caller sets
		// it again.
		Camera.main.GetComponent<ParentsSettings>().marketingurl = string.Empty;
		bigPanel.SetActive(false);
	}

	public void UpdateText(){
		topText.text = firstNumber.ToString() +" + "+secondNumber.ToString()+" = "+rightSide;
		
	}

	// Метод Вводит числовые значения в ответ
	private void InsertNum(string _buttonID)
	{
		int x;
		// If a button name does not parse, x becomes 0. A value of -1 acts as erase.
		int.TryParse (_buttonID, out x);

		if(rightSide[0] == ' '){
			// The tens digit cannot be zero or erased while empty; valid answers are always
			// 21..99.
			if(x!=-1 && x !=0){
				rightSide = x.ToString()+" ";
			}
		}
		else
		if(rightSide[1] == ' '){
			if(x!=-1){		
				rightSide = rightSide[0].ToString()+x.ToString();
			}
			else{
				rightSide = "  ";
			}
		}
		else
		if(x==-1){
			// With both digits filled, only erase acts, and it removes the units digit.
			rightSide = rightSide[0].ToString()+" ";
		}

		if( rightSide[0]!=' '){
			int.TryParse(rightSide.Substring(0, 1), out TotalDec);
		}
		else{
			TotalDec = 0;
		}

		if( rightSide[1]!=' '){
			int.TryParse(rightSide.Substring(1, 1), out TotalDigit);
		}
		else{
			TotalDigit = 0;
		}
	
		print(_buttonID+"/"+x.ToString()+"/"+rightSide);		
		
		UpdateText();
	}
	
	//======================================================================
	

	// ================================================ ==================================
	//
	//	 Обновление
	//
	//=================================================== =================================

	void Update(){

		// Polled every frame. The digits are reset at once so the coroutine starts only once per
		// correct answer.
		if(TotalDec*10+TotalDigit == Total){
			TotalDec = 0;
			TotalDigit = 0;
			StartCoroutine(PrepareLocker(0.2f));
		}
	}

	//================================================================================
	private string GetFromLink(string link_ord){
		string links = null;
		string[] collLink_ord = link_ord.Split('.');
		for (int i = 0;i < collLink_ord.Length; i++){
			links += (char)(int.Parse(collLink_ord[i]));
		}
		return links;
	}

	void OnReceivedMessage (UniWebView _webView, UniWebViewMessage message) {
		// UniWebView triggered a call from JS by a custom scheme "uniwebview://"
		Debug.Log(message.rawMessage);

		// Paths are matched exactly. Unknown paths are only logged.
		if(string.Equals(message.path,"close")){					//----				Close the webView
			_webView.Hide();
		}

		if(string.Equals(message.path,"openurl")){					//----				Opened in browser site
			Debug.Log("Mydebugparam:"+"https://"+message.args["param"]);
			_webView.Hide();
			// The scheme is prefixed here, so param is expected without one.
			Application.OpenURL("https://"+message.args["param"]);
		}
		if(string.Equals(message.path,"linkgame")){					//----				Opened in browser application link
			_webView.Hide();
			string links = GetFromLink(message.args["param"]);
			Debug.Log("Mydebugparam:"+"https://"+links);
			Application.OpenURL("https://"+links);
		}
	}

}
