/// <summary>
/// The screen the game is on.
/// </summary>
public enum Stages
{
    Splash,
    Home,
    Settings,
    LevelsScreen,
    Level
}
