using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class WebBanner : MonoBehaviour {

	public Image backPanel;													// Ссылка на задний панелдельку
	public Image iconImage;													// Ссылка на заменяемую картинку
	public Text mainText;													// Ссылка на заменяемый текст

	public MarketingURL marketingURL;

	//------------------------------------
	private string pathURL;													// Ссылка на URL маркетинга
	
	// Мини баннер. Список данных иконки для отображения и текста под иконкой
	// заполняется при загрузке списка из базы.
	
	private List<Sprite> miniImgList = new List<Sprite>();			// Список спрайтов для отображения в качестве иконки	
	private List<string>  miniTextList = new List<string>();		// Список текстов для маркетинговой рекламы
	//===========================================
	private int currentBanner;												// Текущий баннер
	
	// вспомогательный класс, в котором поля совпадают только с нужными в загружаемом Json файле их названия совпадают
	[System.Serializable]
	public class FullBanner {
		/// <summary>
		/// Field names must match the JSON keys exactly; JsonUtility matches by name.
		/// </summary>
		public string mini_text;											// Текст заменяемый в маркетинговом миниБаннере
		public string mini_img;												// Иконка заменяемая в маркетинговом миниБаннере
	}
	
	// вспомогательный класс, нужен для получения всех данных о баннерах
	public class AllBanners {
		/// <summary>
		/// Filled from the top-level "items" array of the server reply.
		/// </summary>
		public List<FullBanner> items;
	}
	
	
	//========================WWW.www============================================
	
	IEnumerator Start(){

		HideCanvas();
		
		Destroy(this.gameObject);
		if(StateManager.instance.isInternet != Enums.IsInternet.online){
			yield break;
		}
		
		WWW www = new WWW(marketingURL.minibannerPath);			// В версии Unity НЕ МЕНЕЕ 5,4					
		yield return www;										// Ожидаем ответ сервера, не переходим к другим строкам кода
		
		//------------
		
		if(www.error != null){									// Проверяем, успешно ли водружается основная страница
			yield break;											// Если нет выходим из функции														
		}
		
		string answer = www.text;								// В переменную записываем полученный ответ
		
		Debug.Log(answer);
		//------------
		
		if(answer.Length ==0){									// Если ответ пустой, то не успешно завершаем исполнение функции.
			yield break;										// Соответственно панель автоматически не показывается
		}
		
		AllBanners FullBanners = JsonUtility.FromJson<AllBanners>(answer.Trim()); 			// Разоброка ответа в виде строки в объект типа класса AllBanners
		
		//------------
		if(FullBanners.items.Count == 0){						// Если количество элементов равно нулю, завершаем функцию
			yield break;
		}
		
		//------------
		foreach (FullBanner Value in FullBanners.items) {		// Грузим по одному баннеру, обрабатываем пока все не будут обработаны
			
			//------------
			Debug.Log(Value.mini_img);
			Sprite iconMini = null;
			//------------
			WWW wwwMiniImg = new WWW (Value.mini_img);				// Регируем на заменяемый спрайт ассоциированный с указанным в Value.mini_img URL адресом
			yield return wwwMiniImg;								// Ожидаем загрузку
			
			// проверяем получили ли спрайт с сервера или нет 
			
			if(wwwMiniImg.error != null){
				// One failed image ends the whole load, so no banner is shown at all.
				yield break;											// если спрайт не получен, не успешное завершение функции
			}
			//------------
			
			Texture2D tex_mini = new Texture2D(122, 122, TextureFormat.ARGB32, false);		// Создаем мини текстуру
			tex_mini.LoadImage(wwwMiniImg.bytes);											// загружаем в неё картинку полученную ранее 
			
			iconMini = Sprite.Create(tex_mini, new Rect(0, 0, tex_mini.width, tex_mini.height), new Vector2(0.5f, 0.5f));	// Создаем спрайт из имеющейся текстуры
			
			// Both lists are added to together, so the same index pairs an icon with its text.
			miniImgList.Add(iconMini);														// Добавляем к списку заменяемых спрайтов созданный ранее
			//------------
			miniTextList.Add(Value.mini_text);												// Добавляем к списку текстов заменяемый текст
		}
		
		//------------
		// Получили всю необходимую информацию, показываем баннер и запускаем слайдер для спрайтов
		ShowCanvas();
		StartCoroutine(SliderStartMiniBanner());								// Запускаем функцию горизонтальной слайдинговой, ротации спрайтов	
		
	}
	
	//================Hide and show Canvas====================
	
	private void HideCanvas(){
		Camera.main.GetComponent<CodDostupa>().webView.Hide();
		backPanel.enabled = false;
		iconImage.enabled = false;
		mainText.enabled = false;
		
	}
	
	private void ShowCanvas(){
		backPanel.enabled = true;
		iconImage.enabled = true;
		mainText.enabled = true;

	}
	
	
	//============url button Clicked==========================
	public void GoToUrl(){

		// The page is loaded first. The parent gate then shows the web view once solved, because
		// urlState is Marketing and marketingurl is non-empty.
		Camera.main.GetComponent<CodDostupa>().webView.Load(marketingURL.marketingPath);

		Camera.main.GetComponent<ParentsSettings>().marketingurl = marketingURL.marketingPath;
		Camera.main.GetComponent<ParentsSettings>().urlState = ParentsSettings.UrlState.Marketing;
		Camera.main.GetComponent<ParentsSettings>().ShowParentControl();
		
	}
	
	//=========Change minibanner image and text=================
	private IEnumerator SliderStartMiniBanner(){
		while (true) {
			
			iconImage.sprite = miniImgList[currentBanner];									// Заменяем спрайт на нужный по порядку
			mainText.text = miniTextList[currentBanner];									// Заменяем текст на нужый по порядку
			yield return new WaitForSeconds (10);
			//------------
			currentBanner = (currentBanner + 1) % miniImgList.Count;						// Присваеваем текущему баннеру сиквенцию, деля по модулю на текущее число спрайтов
		}
		
	}
	//================================================================

}
