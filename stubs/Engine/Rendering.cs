// Stand-in for the Unity engine's renderers, art, sound and animator (Renderer, SpriteRenderer,
// MeshRenderer, MeshFilter, Mesh, Material, Texture, Texture2D, Sprite, TextMesh, AudioSource,
// AudioClip, Animator, StateMachineBehaviour): Unity is not on this machine and nothing is drawn or
// heard; they keep their values. Missing art is a blank placeholder: a size and no picture.
// The animator keeps its parameters, speed and last trigger; its controller names, for a trigger,
// the animation events (sent with SendMessage) and the state behaviours (OnStateEnter) it reaches.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Rendering;

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On }

    public enum ReflectionProbeUsage { Off, BlendProbes }
}

namespace UnityEngine
{
    public enum TextureFormat { RGBA32 }

    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        private const string DrawsNothing = "This stand-in draws nothing: a texture has no pixels.";

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }

        /// <summary>
        /// Only the size is kept and the format and mipChain arguments are ignored, unlike Unity,
        /// where they set the texture's format and mipmap levels.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>
        /// Every pixel and encoding call throws NotSupportedException in this stub, whereas Unity
        /// reads, writes or encodes the texture's pixels.
        /// </summary>
        public Color[] GetPixels() => throw new NotSupportedException(DrawsNothing);

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight) => throw new NotSupportedException(DrawsNothing);

        public void SetPixels(Color[] colors) => throw new NotSupportedException(DrawsNothing);

        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors) => throw new NotSupportedException(DrawsNothing);

        public void Apply() => throw new NotSupportedException(DrawsNothing);

        public byte[] EncodeToPNG() => throw new NotSupportedException(DrawsNothing);
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect textureRect { get; private set; }
        public float pixelsPerUnit { get; private set; }

        /// <summary>
        /// The pivot argument is dropped in this stub, while Unity's sprite keeps it in its pivot
        /// property.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) =>
            new Sprite { texture = texture, textureRect = rect, pixelsPerUnit = pixelsPerUnit };
    }

    public class Material : Object
    {
        public Texture mainTexture;
        public Vector2 mainTextureScale = new Vector2(1f, 1f);
    }

    public class Mesh : Object
    {
        public Vector3[] vertices;
        public int[] triangles;
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public string sortingLayerName = "Default";
        public int sortingOrder;
        [SerializeField] private Material m_Material;

        public Material material
        {
            get { return m_Material ??= new Material(); }
            set { m_Material = value; }
        }

        /// <summary>A text mesh is monospaced: each character is characterSize wide.</summary>
        public Bounds bounds
        {
            get
            {
                // Only a text mesh's width is measured; height, depth and centre stay zero, and
                // other renderers give empty bounds. Unity returns the renderer's world-space
                // bounding box.
                TextMesh textMesh = GetComponent<TextMesh>();
                float width = textMesh == null || string.IsNullOrEmpty(textMesh.text) ? 0f
                    : textMesh.text.Split('\n').Max(l => l.Length) * textMesh.characterSize * Math.Abs(transform.lossyScale.x);
                return new Bounds { size = new Vector3(width, 0f, 0f) };
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class MeshRenderer : Renderer
    {
        public ShadowCastingMode shadowCastingMode;
        public bool receiveShadows;
        public bool useLightProbes;
        public ReflectionProbeUsage reflectionProbeUsage;
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
        public float characterSize = 1f;
    }

    public class AudioClip : Object
    {
        /// <summary>
        /// Only the name is kept; Unity's clip also takes the sample count, channel count and
        /// frequency.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool playOnAwake = true;
        public bool loop;
        public float volume = 1f;

        /// <summary>Nothing is heard: the sound that would play is logged.</summary>
        public void Play()
        {
            if (clip != null)
            {
                Debug.Log("Play sound " + clip.name + (volume == 0f ? " (volume 0)" : ""));
            }
        }
    }

    public struct AnimatorStateInfo { }

    public class StateMachineBehaviour : Object
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    /// <summary>For each trigger, the animation events and the state behaviours that it reaches.</summary>
    public class RuntimeAnimatorController : Object
    {
        internal readonly Dictionary<string, List<string>> events = new Dictionary<string, List<string>>();
        internal readonly Dictionary<string, List<StateMachineBehaviour>> states = new Dictionary<string, List<StateMachineBehaviour>>();

        public RuntimeAnimatorController OnTrigger(string trigger, params string[] animationEvents)
        {
            events.TryAdd(trigger, new List<string>());
            events[trigger].AddRange(animationEvents);
            return this;
        }

        public RuntimeAnimatorController OnTrigger(string trigger, StateMachineBehaviour state)
        {
            states.TryAdd(trigger, new List<StateMachineBehaviour>());
            states[trigger].Add(state);
            return this;
        }
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        public float speed = 1f;
        private readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        private readonly List<string> triggers = new List<string>();

        public string lastTrigger { get; private set; }

        public void SetTrigger(string name)
        {
            lastTrigger = name;
            triggers.Add(name);
        }

        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out object v) && (bool)v;
        public void SetInteger(string name, int value) => parameters[name] = value;

        /// <summary>Runs the triggers set since the last frame, where the animator is enabled.</summary>
        internal void Play()
        {
            while (enabled && triggers.Count > 0 && !destroyed)
            {
                string trigger = triggers[0];
                triggers.RemoveAt(0);
                if (runtimeAnimatorController == null)
                {
                    continue;
                }
                if (runtimeAnimatorController.states.TryGetValue(trigger, out List<StateMachineBehaviour> states))
                {
                    states.ForEach(s => s.OnStateEnter(this, new AnimatorStateInfo(), 0));
                }
                if (runtimeAnimatorController.events.TryGetValue(trigger, out List<string> events))
                {
                    events.ForEach(e => gameObject.SendMessage(e));
                }
            }
        }
    }
}
