/*
 * Loads the localization text asset once in Init, indexes its items by their English text, and
 * picks a language from the device's system language. Get looks up a string by its English text
 * and returns the translation for the current or given language. It falls back to English for
 * unlisted languages and returns the key itself when the key is unknown. Init must run before Get.
 */
using UnityEngine;
using System.Collections;

public static class LocalizationManager 
{
	private static Hashtable hash;
	private static string curLang;
	
	public static void Init()
	{
		TextAsset file = Resources.Load<TextAsset>("localization");
		TextArray textArray = JsonUtility.FromJson<TextArray>(file.text);
		hash = new Hashtable();
		for(int i = 0; i < textArray.Items.Length; i++)
		{
			// Hashtable.Add throws on a repeated key, so each English text in the file must be
			// unique.
			hash.Add(textArray.Items[i].English, textArray.Items[i]);
		}

        switch (Application.systemLanguage)
        {
            case SystemLanguage.French:
                curLang = "French";
                break;
            case SystemLanguage.German:
                curLang = "German";
                break;
            case SystemLanguage.Spanish:
                curLang = "Spanish";
                break;
            case SystemLanguage.Russian:
                curLang = "Russian";
                break;
            case SystemLanguage.Portuguese:
                curLang = "Portuguese";
                break;
            case SystemLanguage.ChineseSimplified:
            case SystemLanguage.ChineseTraditional:
            // All Chinese variants map to Chinese, which Get reads from the ChineseSimplified
            // column.
            case SystemLanguage.Chinese:
				curLang = "Chinese";
                break;
            case SystemLanguage.Japanese:
                curLang = "Japanese";
                break;
            default:
                curLang = "English";
                break;
        }
	}
	
	public static string Get(string key)
	{
		return Get(key, curLang);
	}
	
	public static string Get(string key, string lang)
	{
		if(hash.ContainsKey(key))
		{
			TextItem item = hash[key] as TextItem;
			string result = item.English;
			switch(lang)
			{
				case "French":
				result = item.French;
				break;
				case "German":
				result = item.German;
				break;
				case "Spanish":
				result = item.Spanish;
				break;
				case "Russian":
				result = item.Russian;
				break;
				case "Portuguese":
				result = item.Portuguese;
				break;
				case "Chinese":
				case "ChineseSimplified":
				result = item.ChineseSimplified;
				break;
				case "Japanese":
				result = item.Japanese;
				break;
			}
			
			return result;
		}
		// An unknown key comes back unchanged, so the English text still shows.
		return key;
	}
	
	public static string GetCurrentLanguage()
	{
		return curLang;
	}
}
