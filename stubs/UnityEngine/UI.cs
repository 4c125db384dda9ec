// Stand-in for Unity's UI, events and event system (UnityEngine.UI, UnityEngine.Events,
// UnityEngine.EventSystems). A click comes from the host through Player.Click.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call) => calls.Add(call);
        public void Invoke() => calls.ToArray().ForEach(c => c());
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void Invoke(T0 arg0) => calls.ToArray().ForEach(c => c(arg0));
    }

    static class Calls
    {
        public static void ForEach<T>(this T[] calls, System.Action<T> call) => System.Array.ForEach(calls, call);
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text { get; set; } = "";
    }

    public class Image : Behaviour
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;

        /// <summary>
        /// Leaves the size alone, where Unity sizes the image to its sprite.
        /// </summary>
        public void SetNativeSize() { }
    }

    public class Selectable : Behaviour { }

    public class Button : Selectable
    {
        public UnityEngine.Events.UnityEvent onClick { get; } = new UnityEngine.Events.UnityEvent();
    }

    public class Toggle : Selectable
    {
        /// <summary>
        /// Setting this does not raise onValueChanged, as a change of isOn does in Unity.
        /// </summary>
        public bool isOn { get; set; } = true;
        public UnityEngine.Events.UnityEvent<bool> onValueChanged { get; } = new UnityEngine.Events.UnityEvent<bool>();
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData { }

    public enum EventTriggerType { PointerDown }

    public class EventTrigger : Behaviour
    {
        public class TriggerEvent : UnityEngine.Events.UnityEvent<BaseEventData> { }

        public class Entry
        {
            public EventTriggerType eventID;
            public TriggerEvent callback = new TriggerEvent();
        }

        public List<Entry> triggers = new List<Entry>();
    }

    /// <summary>The newest event system made is the current one; nothing is ever selected.</summary>
    public class EventSystem : Behaviour
    {
        public EventSystem() { current = this; }

        public static EventSystem current { get; private set; }
        public GameObject currentSelectedGameObject => null;
    }
}
