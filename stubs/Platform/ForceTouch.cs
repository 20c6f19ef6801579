// Stand-in for the phone's force-touch plugin (ForceTouchPlugin, ForceTouchState, NativeTouch,
// InputManager): no phone here. Force touch is Enabled only once StartTracking ran on a screen that
// reports pressure (Input.touchPressureSupported, which the driving program sets); InputManager
// copies each frame's touches into NativeTouch.
using System.Collections.Generic;
using UnityEngine;

public enum ForceTouchState { Unsupported, Enabled }

public static class ForceTouchPlugin
{
    private static bool tracking;

    public static void StartTracking() => tracking = Input.touchPressureSupported;

    public static ForceTouchState GetForceTouchState() => tracking ? ForceTouchState.Enabled : ForceTouchState.Unsupported;
}

public struct NativeTouch
{
    public TouchPhase phase;
    public Vector2 pos;
    public float force;
    public float maxforce;
}

public class InputManager : MonoBehaviour
{
    public static InputManager instance;
    private readonly List<NativeTouch> frameTouches = new List<NativeTouch>();
    private int frame = -1;

    private void Awake()
    {
        instance = this;
    }

    /// <summary>This frame's touches.</summary>
    public List<NativeTouch> touches
    {
        get
        {
            if (frame != Time.frameCount)
            {
                frame = Time.frameCount;
                frameTouches.Clear();
                for (int i = 0; i < Input.touchCount; i++)
                {
                    Touch t = Input.GetTouch(i);
                    frameTouches.Add(new NativeTouch { phase = t.phase, pos = t.position, force = t.pressure, maxforce = t.maximumPossiblePressure });
                }
            }
            return frameTouches;
        }
    }
}
