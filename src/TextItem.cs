/// <summary>
/// One text in each language; the English text is also its key.
/// </summary>
[System.Serializable]
public class TextItem
{
    public string English;
    public string French;
    public string German;
    public string Spanish;
    public string Russian;
    public string Portuguese;
    public string ChineseSimplified;
    public string Japanese;
}
