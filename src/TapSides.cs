/// <summary>
/// The side of the screen being touched, which picks the end of the bar that is pushed.
/// </summary>
public enum TapSides
{
    Null,
    Left,
    Right,
    Up
}
