// Stand-in for the Unity engine's input, camera and immediate GUI (Input, Touch, TouchPhase, KeyCode,
// Camera, GUI, GUIStyle): Unity is not on this machine. What the player touches, presses and shakes
// is given by the program that drives the frames (Player).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum KeyCode { Escape }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
        public float pressure;
        public float maximumPossiblePressure;
    }

    public static class Input
    {
        internal static Touch[] touches = new Touch[0];
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];
        public static bool GetKey(KeyCode key) => keys.Contains(key);
        public static Vector3 acceleration { get; internal set; } = new Vector3(0f, -1f, 0f);
        /// <summary>Whether the screen reports the pressure of a touch.</summary>
        public static bool touchPressureSupported { get; set; }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        public static Camera main =>
            Scene.Live().Where(o => o.tag == "MainCamera")
                .Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        private float UnitsPerPixel => orthographicSize * 2f / Screen.height;

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (position.x - Screen.width / 2f) * UnitsPerPixel, c.y + (position.y - Screen.height / 2f) * UnitsPerPixel, position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3((position.x - c.x) / UnitsPerPixel + Screen.width / 2f, (position.y - c.y) / UnitsPerPixel + Screen.height / 2f, position.z);
        }
    }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public static class GUI
    {
        /// <summary>The buttons drawn in this frame's OnGUI, rects in GUI space (y down).</summary>
        internal static readonly List<KeyValuePair<string, Rect>> buttons = new List<KeyValuePair<string, Rect>>();
        /// <summary>Where the mouse went down this frame, in GUI space.</summary>
        internal static Vector2? press;

        public static bool Button(Rect position, string text, GUIStyle style)
        {
            buttons.Add(new KeyValuePair<string, Rect>(text, position));
            return press.HasValue && position.Contains(press.Value);
        }
    }
}
