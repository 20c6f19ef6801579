namespace YGLanguage
{
    /// <summary>
    /// The languages of the text database.
    /// </summary>
    public enum Internal_Language
    {
        English,
        French,
        German,
        Spanish,
        Russian,
        Portuguese,
        Chinese_Simplified,
        Chinese_Traditional,
        Japanese
    }
}
