/*
 * Builds two marketing request URLs from platform, language and a fixed application id, so other
 * components can read them.
 */
using UnityEngine;

public class MarketingURL : MonoBehaviour {

	// Адреса, по которым запрашиваются данные маркетинга
	
	public string marketingPath;
	public string minibannerPath;
	//------------------------

	
	void Awake (){

		// Filled in Awake, so components that read these paths in their Start, such as the banner,
		// already see them.
		minibannerPath = "https://webmarketing.lorvanix.com/api.php?mini_banner&os_platform="+PlatformId()+"&lang="+LanguageId()+"&id_app="+ApplicationNameId();
		marketingPath = "https://webmarketing.lorvanix.com/api.php?marketingscreen&os_platform="+PlatformId()+"&lang="+LanguageId()+"&id_app="+ApplicationNameId();

		// Only spaces are escaped; no other characters in the query are encoded.
		minibannerPath = minibannerPath.Replace(" ", "%20");
		marketingPath= marketingPath.Replace(" ", "%20");

		Debug.Log(minibannerPath);
		Debug.Log(marketingPath);
	}
	
	//============================================================================
	
	private string PlatformId (){

		// Any platform other than Android, including the editor, is reported as ios.
		switch(Application.platform) {
			case RuntimePlatform.Android: 				// Android game platform
				return "android";			
			default:
				return "ios";			
		}
	}
	
	//============================================================================


	private string LanguageId() {
		string language = null;
		// Only en, de and sv have their own names; ru, by and any other folder fall through to
		// russian.
		if(Locale.LocaleFolder==Locale.LanguageFolders.en){
			language = "english";
		}			
		else if (Locale.LocaleFolder==Locale.LanguageFolders.de){
			language = "german";
		}	
		else if (Locale.LocaleFolder==Locale.LanguageFolders.sv){
			language = "swedish";
		}	
		else {
			language = "russian";
		}
		return language;
	}
	
	//============================================================================
	private string ApplicationNameId() {
		
		string applicationName =  "torlavanwildlifeforestquest";
		Debug.Log(applicationName);
		return applicationName;
	}

	
}
