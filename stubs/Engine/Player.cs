// Stand-in for the Unity player loop: the small driver with which a program (the example, a test)
// loads a scene built in code, runs frames in simulated time and gives the input of each frame.
// Unity is not on this machine.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Player
    {
        /// <summary>The simulated length of one frame, in seconds.</summary>
        public static float frameTime = 1f / 30f;
        private static float fixedTime;
        private static Touch[] touches = new Touch[0];
        private static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        private static Vector3? acceleration;
        private static Vector2? press;

        public static IEnumerable<GameObject> Objects => Scene.objects.Where(o => !o.destroyed).ToList();

        /// <summary>The GUI buttons drawn in the last frame, their rects in GUI space (y down).</summary>
        public static IReadOnlyList<KeyValuePair<string, Rect>> GuiButtons => GUI.buttons.ToList();

        /// <summary>
        /// Objects made by build get their fields set before any Awake, as a scene file's do; then
        /// Awake runs on every active one, in the order made.
        /// </summary>
        public static void LoadScene(Action build)
        {
            Scene.loading = true;
            build();
            Scene.loading = false;
            foreach (GameObject go in Scene.objects.ToList().Where(o => o.transform.parent == null))
            {
                Scene.AwakeTree(go);
            }
        }

        /// <summary>The touches of each frame from the next on, until set again.</summary>
        public static void SetTouches(params Touch[] frameTouches) => touches = frameTouches;

        /// <summary>A key held down in the next frame.</summary>
        public static void PressKey(KeyCode key) => keys.Add(key);

        /// <summary>The device's acceleration, in g, in the next frame.</summary>
        public static void Shake(Vector3 value) => acceleration = value;

        /// <summary>A mouse press at a screen point in the next frame: OnMouseDown and GUI buttons.</summary>
        public static void Press(Vector2 screenPoint) => press = screenPoint;

        public static void Run(float seconds)
        {
            for (float t = 0f; t < seconds - 1e-4f && !Application.isQuitting; t += frameTime)
            {
                Frame();
            }
        }

        public static void Frame()
        {
            Time.frameCount++;
            Time.deltaTime = frameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Input.touches = touches;
            Input.keys.Clear();
            Input.keys.UnionWith(keys);
            Input.acceleration = acceleration ?? new Vector3(0f, -1f, 0f);
            GUI.press = press.HasValue ? new Vector2(press.Value.x, Screen.height - press.Value.y) : (Vector2?)null;

            foreach (MonoBehaviour behaviour in Scene.Behaviours().Where(b => b.enabled && b.awoken && !b.started))
            {
                behaviour.started = true;
                Messages.Call(behaviour, "Start");
            }
            for (fixedTime += Time.deltaTime; fixedTime >= Time.fixedDeltaTime; fixedTime -= Time.fixedDeltaTime)
            {
                Send("FixedUpdate");
                Physics2D.Step(Time.fixedDeltaTime);
            }
            if (press.HasValue && Camera.main != null)
            {
                RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(press.Value), Vector2.zero);
                if (hit.collider != null)
                {
                    foreach (MonoBehaviour behaviour in hit.collider.gameObject.components.OfType<MonoBehaviour>().ToList())
                    {
                        Messages.Call(behaviour, "OnMouseDown");
                    }
                }
            }
            Send("Update");
            Scene.RunCoroutinesAndInvokes();
            foreach (Animator animator in Scene.Live().SelectMany(o => o.components.OfType<Animator>()).ToList())
            {
                animator.Play();
            }
            GUI.buttons.Clear();
            Send("OnGUI");
            Scene.FlushDestroyed();
            keys.Clear();
            acceleration = null;
            press = null;
        }

        private static void Send(string message)
        {
            foreach (MonoBehaviour behaviour in Scene.Behaviours().Where(b => b.enabled && b.started && !b.destroyed))
            {
                Messages.Call(behaviour, message);
            }
        }
    }
}
