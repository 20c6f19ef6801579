using UnityEngine;

/// <summary>
/// The logo sprites drawn in one language, found by name ("En", "Fr", ...). Set in the scene.
/// </summary>
[System.Serializable]
public class LanguageSpritesSet
{
    public string name;
    public Sprite mainMenuLogo;
    public Sprite mainMenuLogoShadow;
    public Sprite mainMenuMadeWidthLove;
    public Sprite logo;
}
