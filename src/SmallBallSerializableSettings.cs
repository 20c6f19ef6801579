/*
 * Holds one position vector in a plain class that can be serialized.
 */
using System;
using UnityEngine;

/// <summary>
/// The attribute lets Unity's serializers, such as JsonUtility, read and write this class.
/// </summary>
[Serializable]
public class SmallBallSerializableSettings
{
    public Vector3 position;
}
