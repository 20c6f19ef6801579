/*
 * Holds a peg's position and its up and down durations in serializable form.
 */
using UnityEngine;
using System;

[Serializable]
public class PegSerializableSettings
{
    public Vector3 position;
    public float upFor;
    public float downFor;
}
