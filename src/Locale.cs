using UnityEngine;

public static class Locale {
	
	public static bool IsRetina = false;
	public enum LanguageFolders { ru, en, de, sv, by };
	public static LanguageFolders LocaleFolder = LanguageFolders.en;
	public static bool MusicOn = true;

	//====================================================================================
	// эта функция используется для вывода строки на любом языке который указывается
	// в соответствии со значением Locale.LocaleFolder
	
	public static string GetLocalized (string _str)
	{
		
	// Missing keys, or any exception during lookup, give the key in angle brackets, e.g.
	// "<title>", so gaps show on screen.
	string result = "";

		try
		{
			if (LocaleManager.instance.mainTexts.TryGetValue(_str, out result))
			{
				return result;
			}
		}
		catch (System.Exception e)
		{
			Debug.LogException(e);
		}	
		_str = "<" + _str + ">";
		return _str;
	}

	//====================================================================================
	// эта функция используется для вывода строки на любом языке который указывается
	// в соответствии со значением Locale.LocaleFolder

	public static string GetLocalizedDialog (string _str)
	{
		string result = "";
		
		
		// Unlike GetLocalized, this has no try/catch, so lookup exceptions reach the caller.
		if (LocaleManager.instance.dialogsTexts.TryGetValue(_str, out result))
		{
			return result;
		}
		
		_str = "<" + _str + ">";
		return _str;
	}

	//====================================================================================
	// эта функция используется для вывода картинки на любом языке который указывается
	// в соответствии со значением Locale.LocaleFolder
	
	
	internal static Sprite GetLocalizedImage(string keyName){
		
		
		// Loads Resources/<language>/<keyName>, e.g. "en/Play". Resources.Load returns null when
		// the sprite is absent.
		Sprite sprite = Resources.Load<Sprite>(LocaleFolder + "/" + keyName);
		
		return sprite;
	}	



}
