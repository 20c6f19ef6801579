namespace YGLanguage
{
    /// <summary>
    /// Localized texts in the current language of LocalizationController.
    /// </summary>
    public static class EntitiesManager
    {
        public enum WordCase
        {
            None
        }

        public static string GetLocalizedText(string key, WordCase wordCase)
        {
            return TextDatabase.GetInstance().GetText(key, LocalizationController.CurrentLanguage);
        }
    }
}
