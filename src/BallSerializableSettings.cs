using System;
using UnityEngine;

/// <summary>
/// Saved state holds only the ball's position.
/// </summary>
[Serializable]
public class BallSerializableSettings
{
    public Vector3 position;
}
