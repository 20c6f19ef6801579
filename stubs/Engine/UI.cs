// Stand-in for Unity's UI and events (UnityEngine.UI: Graphic, Text, Image, Selectable, Button,
// Toggle, ScrollRect, Canvas; UnityEngine.Events: UnityEvent; UnityEngine.EventSystems): Unity is not on
// this machine. A button's persistent calls are kept as a scene file would hold them and copied by
// Instantiate. A click reaches onClick only where the button is active and interactable, its graphic
// takes raycasts and no canvas above it is disabled, as in Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
        public object argument;
    }

    [Serializable]
    public class UnityEvent
    {
        [SerializeField] private List<PersistentCall> calls = new List<PersistentCall>();
        /// <summary>What the scene file would hold: a call of a method of an object, with its argument.</summary>
        public void AddPersistentListener(Object target, string methodName, object argument = null) =>
            calls.Add(new PersistentCall { target = target, methodName = methodName, argument = argument });

        public void Invoke() => InvokeCalls(null);

        /// <summary>A call without an argument of its own is passed the event's.</summary>
        protected void InvokeCalls(object eventArgument)
        {
            foreach (PersistentCall call in calls)
            {
                if (call.target != null && !Messages.Call(call.target, call.methodName, call.argument ?? eventArgument))
                {
                    Debug.LogError("No method " + call.methodName + " on " + call.target.GetType().Name);
                }
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEvent
    {
        public void Invoke(T0 argument) => InvokeCalls(argument);
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public abstract class Graphic : Behaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic { }

    public class ScrollRect : Behaviour { }

    public class Canvas : Behaviour { }

    public class Selectable : Behaviour
    {
        public bool interactable = true;

        /// <summary>Why a click would not get through now, or null where it would.</summary>
        public string ClickRefusal()
        {
            Graphic graphic = GetComponent<Graphic>();
            if (!gameObject.activeInHierarchy || !enabled)
            {
                return "not active";
            }
            if (!interactable)
            {
                return "not interactable";
            }
            if (graphic == null || !graphic.enabled || !graphic.raycastTarget)
            {
                return "its graphic takes no raycasts";
            }
            for (Transform t = transform; t != null; t = t.parent)
            {
                Canvas canvas = t.GetComponent<Canvas>();
                if (canvas != null && !canvas.enabled)
                {
                    return "its canvas is hidden";
                }
            }
            return null;
        }
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        /// <summary>A tap on the button: onClick runs where the click rule lets it through.</summary>
        public bool Click()
        {
            if (ClickRefusal() != null)
            {
                return false;
            }
            onClick.Invoke();
            return true;
        }
    }

    public class Toggle : Selectable
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool> { }

        public bool isOn = true;
        public ToggleEvent onValueChanged = new ToggleEvent();

        /// <summary>A tap on the toggle: it switches and tells its new state, where the click rule lets it.</summary>
        public bool Click()
        {
            if (ClickRefusal() != null)
            {
                return false;
            }
            isOn = !isOn;
            onValueChanged.Invoke(isOn);
            return true;
        }
    }
}
