/*
 * Keeps the current language in static state and raises OnLanguageChanged from SetLanguage; Init
 * sets the starting language from the device language.
 */
using UnityEngine;

namespace YGLanguage
{
    public class LocalizationController
    {
        public static Internal_Language CurrentLanguage;
        /// <summary>
        /// Starts with an empty handler so the call in SetLanguage works even with no subscribers.
        /// </summary>
        public static event TextDatabase.BasicDelegate OnLanguageChanged = delegate { };
        

        /// <summary>
        /// Resets all localizable text and images
        /// </summary>
        public static void SetLanguage(Internal_Language language)
        {
			UnityEngine.Debug.LogError ("开始改变语言了"+language);
            // On a Traditional Chinese device the requested language is ignored and Traditional
            // Chinese is used instead.
            if (Application.systemLanguage == SystemLanguage.ChineseTraditional)
            {
            
                CurrentLanguage =   Internal_Language.Chinese_Traditional;
            }
            else
            {
                CurrentLanguage = language;
            }
        

        

            OnLanguageChanged();
			
        }

        public static void Init() {
            
            CurrentLanguage = GetInternal_Language();
            Debug.Log("Unity_androiid 系统语言:" + Application.systemLanguage);

        }

        private static Internal_Language GetInternal_Language(){
            Internal_Language language = Internal_Language.English;
            string languageName ;

            // Both branches yield the system language name, since the saved value is used only
            // when it equals it.
            if (PlayerPrefs.GetString("language") == Application.systemLanguage.ToString()){
                languageName = PlayerPrefs.GetString("language");
            }else{
                languageName = Application.systemLanguage.ToString();
            }

            switch (languageName)
            {
                case "English":
                    language = Internal_Language.English;
                    break;

               
            }

            // Saves the resolved enum name, so any system language other than English is stored as
            // English.
            PlayerPrefs.SetString("language", language.ToString());
            return language;
        }

    }


}
