// Stand-in for the Unity engine's object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform, RectTransform and the field attributes): Unity is not on this machine.
// Objects live in one scene list; Destroy takes effect at the frame's end and a destroyed object
// equals null; Instantiate copies a whole hierarchy as Unity does (see Cloner).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is ignored: AddComponent here never adds the required component, whereas Unity
        /// adds it along with the component that asks for it.
        /// </summary>
        public RequireComponent(Type type) { }
    }

    public class Object
    {
        private string objectName = "";
        internal bool destroyed;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed;
            bool bNull = b is null || b.destroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => o != null;

        public static void Destroy(Object obj, float t = 0f) => Scene.Destroy(obj, t);

        public static T Instantiate<T>(T original) where T : Object => Cloner.Clone(original, null, null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            Cloner.Clone(original, position, rotation);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        private bool active = true;

        /// <summary>
        /// Any string is taken as a tag here, whereas Unity throws when the tag is not defined.
        /// </summary>
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }

        /// <summary>A RectTransform in the types takes the place of the Transform.</summary>
        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            Attach(types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
            Scene.objects.Add(this);
            foreach (Type type in types.Where(t => t != typeof(RectTransform)))
            {
                AddComponent(type);
            }
        }

        public Transform transform => (Transform)components[0];
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            active = value;
            // Deactivating only clears the flag here; no OnDisable is sent, as Unity would send
            // it.
            if (value)
            {
                Scene.AwakeTree(this);
            }
        }

        internal void SetActiveQuietly(bool value) => active = value;

        internal void Attach(Component component)
        {
            component.serial = ++Component.made;
            component.gameObject = this;
            components.Add(component);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type, true);
            Attach(component);
            if (component is MonoBehaviour behaviour && activeInHierarchy)
            {
                Scene.Awake(behaviour);
            }
            return component;
        }

        public T GetComponent<T>() => components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();

        /// <summary>This object first, then its active children depth first.</summary>
        public T GetComponentInChildren<T>()
        {
            T own = GetComponent<T>();
            if (own != null)
            {
                return own;
            }
            foreach (Transform child in transform)
            {
                if (child.gameObject.activeSelf)
                {
                    T found = child.gameObject.GetComponentInChildren<T>();
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return default;
        }

        public void SendMessage(string methodName, object value = null) => Messages.Send(this, methodName, value);

        /// <summary>
        /// Matches the whole name only, whereas Unity also reads a name containing '/' as a path
        /// through the hierarchy.
        /// </summary>
        public static GameObject Find(string name) =>
            Scene.objects.FirstOrDefault(o => !o.destroyed && o.name == name && o.activeInHierarchy);
    }

    public class Component : Object
    {
        internal static long made;
        /// <summary>The order in which components were made, newest highest.</summary>
        internal long serial;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public string tag => gameObject.tag;

        /// <summary>
        /// Only the getter is overridden, so setting a component's name writes the base field that
        /// this getter never reads, whereas in Unity it renames the GameObject.
        /// </summary>
        public override string name => gameObject.name;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
    }

    public class Behaviour : Component
    {
        [SerializeField] private bool m_Enabled = true;

        /// <summary>
        /// Setting enabled only stores the flag here; Unity also calls OnEnable or OnDisable on a
        /// MonoBehaviour.
        /// </summary>
        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public static void print(object message) => Debug.Log(message);

        /// <summary>Runs the routine to its first yield now, then on after each frame's Update.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine(this, routine);
            Scene.coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public void Invoke(string methodName, float time) =>
            Scene.invokes.Add(new Scene.Invocation { target = this, method = methodName, at = Time.time + time });
    }

    public class Transform : Component, IEnumerable
    {
        private Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        private float localAngle;

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value, true); }
        }

        public Transform root => parentTransform is null ? this : parentTransform.root;
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 world = position;
            float angle = WorldAngle;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            // Only position and angle are kept. localScale is left as it is, so the world scale
            // changes under a scaled parent, whereas Unity also adjusts the scale.
            if (worldPositionStays)
            {
                position = world;
                WorldAngle = angle;
            }
        }

        internal float WorldAngle
        {
            get { return parentTransform is null ? localAngle : parentTransform.WorldAngle + localAngle; }
            set { localAngle = parentTransform is null ? value : value - parentTransform.WorldAngle; }
        }

        public Vector3 lossyScale
        {
            get
            {
                if (parentTransform is null)
                {
                    return localScale;
                }
                Vector3 p = parentTransform.lossyScale;
                return new Vector3(p.x * localScale.x, p.y * localScale.y, p.z * localScale.z);
            }
        }

        public Vector3 position
        {
            get { return parentTransform is null ? localPosition : parentTransform.TransformPoint(localPosition); }
            set { localPosition = parentTransform is null ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Vector3 eulerAngles
        {
            get { return new Vector3(0f, 0f, Mathf.Repeat(WorldAngle, 360f)); }
            set { WorldAngle = value.z; }
        }

        public Vector3 localEulerAngles
        {
            get { return new Vector3(0f, 0f, Mathf.Repeat(localAngle, 360f)); }
            set { localAngle = value.z; }
        }

        public Vector3 TransformPoint(Vector3 local)
        {
            Vector3 s = lossyScale;
            Vector2 turned = Rotate(new Vector2(local.x * s.x, local.y * s.y), WorldAngle);
            Vector3 p = position;
            // z is offset by local.z without the scale, whereas Unity scales z as well.
            return new Vector3(p.x + turned.x, p.y + turned.y, p.z + local.z);
        }

        public Vector3 InverseTransformPoint(Vector3 world)
        {
            Vector3 p = position;
            Vector3 s = lossyScale;
            Vector2 turned = Rotate(new Vector2(world.x - p.x, world.y - p.y), -WorldAngle);
            return new Vector3(s.x == 0 ? 0 : turned.x / s.x, s.y == 0 ? 0 : turned.y / s.y, world.z - p.z);
        }

        internal static Vector2 Rotate(Vector2 v, float degrees)
        {
            float r = degrees * Mathf.Deg2Rad;
            float c = Mathf.Cos(r), s = Mathf.Sin(r);
            return new Vector2(v.x * c - v.y * s, v.x * s + v.y * c);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }
}
