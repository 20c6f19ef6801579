/*
 * Serializable record of one level's contents, with one list per element type, as read and written
 * by JsonUtility in LevelEditor.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class LevelEditorLevelInfo {
    public List<BallSerializableSettings> balls;
    public List<AntogonistBallSerializableSettings> antogonistBalls;
    public List<SmallBallSerializableSettings> smallBalls;
    public List<HomeHoleSerializableSettings> homeHoles;
    public List<HexHoleSerializableSettings> hexHoles;
    public List<PegSerializableSettings> pegs;

    /// <summary>
    /// Starts every list empty so ButtonMenu can fill a new level and it serializes with empty
    /// arrays.
    /// </summary>
    public LevelEditorLevelInfo()
    {
        balls = new List<BallSerializableSettings>();
        antogonistBalls = new List<AntogonistBallSerializableSettings>();
        smallBalls = new List<SmallBallSerializableSettings>();
        homeHoles = new List<HomeHoleSerializableSettings>();
        hexHoles = new List<HexHoleSerializableSettings>();
        pegs = new List<PegSerializableSettings>();
    }
}
