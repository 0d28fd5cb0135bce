// Stand-in for Unity's UI, events and event system: only what the project calls. Not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public abstract class UnityEventBase
    {
        internal List<Delegate> calls = new List<Delegate>();

        public void RemoveAllListeners() => calls.Clear();

        internal UnityEventBase Copy() => (UnityEventBase)MemberwiseClone();
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(Action call) => calls.Add(call);

        public void Invoke()
        {
            foreach (Action call in calls.ToArray()) call();
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(Action<T0> call) => calls.Add(call);

        public void Invoke(T0 arg)
        {
            foreach (Action<T0> call in calls.ToArray()) call(arg);
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    /// <summary>
    /// Text, Image, Button and Toggle derive straight from Component here, so they get no lifecycle
    /// calls; in Unity they are MonoBehaviours.
    /// </summary>
    public class Text : Component
    {
        public string text;
        public bool raycastTarget = true;
    }

    public class Image : Component
    {
        public Sprite sprite;
    }

    public class Button : Component
    {
        public bool interactable = true;
        public UnityEvent onClick = new UnityEvent();
    }

    public class Toggle : Component
    {
        bool on;
        public bool interactable = true;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        public bool isOn
        {
            get => on;
            set
            {
                if (on == value) return;
                on = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    /// <summary>
    /// Built with no arguments here, whereas Unity's constructor takes an EventSystem.
    /// </summary>
    public class PointerEventData { }
}
