using UnityEngine;

/// <summary>
/// One colour scheme: the sprites and colours that Control.ChangeColor puts on the live objects and
/// the prefabs. Set in the scene.
/// </summary>
[System.Serializable]
public class ColorSet
{
    public Sprite homeHole;
    public Sprite ballTop;
    public Sprite ballBottom;
    public Sprite hexHoleSimple;
    public Sprite hexHoleMedium;
    public Sprite hexHoleLarge;
    public Sprite madeWithLove;
    public Sprite pegUp;
    public Sprite pegDown;
    public Texture background;
    public Color teeterColor;
    public Color counterColor;
    public Color shareButtonColor;
    public Color gameCenterButtonColor;
    public Color LeaderboardButtonColor;
    public Color rateButtonColor;
    public Color mainMenuLogoColor;
    public Color mainMenuMadeWithLoveColor;
    public Color bigLockAndGearColor;
    public Color textColor;
    public Color smallBallTopColor;
    public Color smallBallBottomColor;
}
