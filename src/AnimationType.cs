/// <summary>
/// The direction an AnimationGroupController runs: showing its groups or hiding them.
/// </summary>
public enum AnimationType
{
    In,
    Out
}
