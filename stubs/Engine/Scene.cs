// Stand-in for the Unity engine's player loop internals: the scene's object list, the messages
// (Awake, Start, Update, FixedUpdate, OnGUI, OnDestroy and the rest sent by name), coroutines,
// Invoke and Destroy. Unity is not on this machine; Player drives these frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Coroutine
    {
        internal readonly MonoBehaviour owner;
        private readonly IEnumerator routine;
        private float resumeAt;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal bool Ready => Time.time >= resumeAt;

        internal void Step()
        {
            try
            {
                if (!routine.MoveNext())
                {
                    done = true;
                    return;
                }
                // Only WaitForSeconds delays the routine. Any other yielded value, a nested
                // Coroutine included, resumes it on the next frame, whereas Unity waits for a
                // yielded coroutine to finish.
                resumeAt = routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0f;
            }
            catch (Exception e)
            {
                done = true;
                Debug.LogException(e);
            }
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    internal static class Scene
    {
        internal class Invocation
        {
            public MonoBehaviour target;
            public string method;
            public float at;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        private static readonly List<Object> pending = new List<Object>();
        private static readonly List<KeyValuePair<Object, float>> delayed = new List<KeyValuePair<Object, float>>();
        internal static bool loading;

        /// <summary>The objects that are not destroyed and active in the hierarchy, as now.</summary>
        internal static List<GameObject> Live() => objects.Where(o => !o.destroyed && o.activeInHierarchy).ToList();

        internal static IEnumerable<MonoBehaviour> Behaviours() =>
            Live().SelectMany(o => o.components.ToList()).OfType<MonoBehaviour>();

        internal static void Awake(MonoBehaviour behaviour)
        {
            if (loading || behaviour.awoken)
            {
                return;
            }
            behaviour.awoken = true;
            Messages.Call(behaviour, "Awake");
        }

        internal static void AwakeTree(GameObject go)
        {
            if (loading || go.destroyed || !go.activeInHierarchy)
            {
                return;
            }
            foreach (MonoBehaviour behaviour in go.components.ToList().OfType<MonoBehaviour>())
            {
                Awake(behaviour);
            }
            foreach (Transform child in go.transform)
            {
                AwakeTree(child.gameObject);
            }
        }

        internal static void Destroy(Object obj, float t)
        {
            if (obj is null || obj.destroyed)
            {
                return;
            }
            if (t > 0f)
            {
                delayed.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
            }
            else
            {
                pending.Add(obj);
            }
        }

        internal static void RunCoroutinesAndInvokes()
        {
            foreach (Coroutine coroutine in coroutines.ToList())
            {
                if (coroutine.owner.destroyed || !coroutine.owner.gameObject.activeInHierarchy)
                {
                    coroutine.done = true;
                }
                else if (coroutine.Ready)
                {
                    coroutine.Step();
                }
            }
            coroutines.RemoveAll(c => c.done);
            foreach (Invocation invocation in invokes.Where(i => Time.time >= i.at).ToList())
            {
                invokes.Remove(invocation);
                if (!invocation.target.destroyed)
                {
                    Messages.Call(invocation.target, invocation.method);
                }
            }
        }

        /// <summary>The frame's end: delayed destroys that are due, then every pending destroy.</summary>
        internal static void FlushDestroyed()
        {
            foreach (KeyValuePair<Object, float> item in delayed.Where(d => Time.time >= d.Value).ToList())
            {
                delayed.Remove(item);
                pending.Add(item.Key);
            }
            while (pending.Count > 0)
            {
                Object obj = pending[0];
                pending.RemoveAt(0);
                if (obj.destroyed)
                {
                    continue;
                }
                if (obj is GameObject go)
                {
                    DestroyTree(go);
                    go.transform.parent?.children.Remove(go.transform);
                }
                else if (obj is Component component && !(component is Transform))
                {
                    // A Transform never reaches here: destroying one is silently dropped in this
                    // stub, while Unity refuses it with an error.
                    DestroyComponent(component);
                    component.gameObject.components.Remove(component);
                }
            }
            objects.RemoveAll(o => o.destroyed);
        }

        private static void DestroyTree(GameObject go)
        {
            foreach (Transform child in go.transform)
            {
                DestroyTree(child.gameObject);
            }
            foreach (Component component in go.components.ToList())
            {
                DestroyComponent(component);
            }
            go.destroyed = true;
        }

        private static void DestroyComponent(Component component)
        {
            if (component is MonoBehaviour behaviour && behaviour.awoken)
            {
                Messages.Call(behaviour, "OnDestroy");
            }
            component.destroyed = true;
        }
    }

    /// <summary>Finds and calls a method by name, whatever its access, as Unity's messages do.</summary>
    internal static class Messages
    {
        private static readonly Dictionary<(Type, string), MethodInfo[]> cache = new Dictionary<(Type, string), MethodInfo[]>();

        private static MethodInfo[] Find(Type type, string name)
        {
            if (!cache.TryGetValue((type, name), out MethodInfo[] methods))
            {
                List<MethodInfo> found = new List<MethodInfo>();
                for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
                {
                    found.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsAbstract));
                }
                methods = found.ToArray();
                cache[(type, name)] = methods;
            }
            return methods;
        }

        /// <summary>
        /// Calls the method, passing the value where it takes one (its default where the value is
        /// null); false where the component has no such method. An exception is logged, not thrown.
        /// </summary>
        internal static bool Call(object target, string name, object value = null)
        {
            MethodInfo[] methods = Find(target.GetType(), name);
            MethodInfo method = value != null
                ? methods.FirstOrDefault(m => m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType.IsInstanceOfType(value))
                    ?? methods.FirstOrDefault(m => m.GetParameters().Length == 0)
                : methods.FirstOrDefault(m => m.GetParameters().Length == 0) ?? methods.FirstOrDefault();
            if (method == null)
            {
                return false;
            }
            object[] args = method.GetParameters().Length == 0 ? null
                : new[] { value ?? (method.GetParameters()[0].ParameterType.IsValueType ? Activator.CreateInstance(method.GetParameters()[0].ParameterType) : null) };
            try
            {
                method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            return true;
        }

        /// <summary>SendMessage: every component of the object; an error is logged where none has it.</summary>
        internal static void Send(GameObject go, string name, object value)
        {
            bool received = false;
            foreach (Component component in go.components.ToList())
            {
                if (!component.destroyed)
                {
                    received |= Call(component, name, value);
                }
            }
            if (!received)
            {
                Debug.LogError("SendMessage " + name + " has no receiver!");
            }
        }
    }
}
