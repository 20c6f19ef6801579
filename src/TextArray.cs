/// <summary>
/// The localization resource: every translated text. JsonUtility reads this public field.
/// </summary>
[System.Serializable]
public class TextArray
{
    public TextItem[] Items;
}
