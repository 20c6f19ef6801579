using System.Collections.Generic;

/// <summary>
/// Every level's layout, as the levels file holds it. JsonUtility serializes this public field.
/// </summary>
[System.Serializable]
public class LevelEditorLevels
{
    public List<LevelEditorLevelInfo> levels;
}
