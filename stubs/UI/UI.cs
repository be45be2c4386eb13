// Stand-in for Unity's UI (UnityEngine.UI), its events (UnityEngine.Events) and event system
// (UnityEngine.EventSystems): the components, events and drag handlers the game's scripts call.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void Invoke() { foreach (UnityAction call in calls.ToArray()) call(); }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> call in calls.ToArray()) call(arg0); }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public class BaseEventData { }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position { get; set; }
        public Camera pressEventCamera { get; set; }
    }

    public enum EventTriggerType { BeginDrag }

    /// <summary>Forwards a begin-drag to the listeners of its BeginDrag entries.</summary>
    public class EventTrigger : MonoBehaviour, IBeginDragHandler
    {
        public class TriggerEvent : UnityEvent<BaseEventData> { }

        public class Entry
        {
            public EventTriggerType eventID;
            public TriggerEvent callback = new TriggerEvent();
        }

        public List<Entry> triggers = new List<Entry>();

        public void OnBeginDrag(PointerEventData eventData)
        {
            foreach (Entry entry in triggers)
                if (entry.eventID == EventTriggerType.BeginDrag) entry.callback.Invoke(eventData);
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour, ICanvasRaycastFilter
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public RectTransform rectTransform => (RectTransform)transform;
        public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera) => true;
    }

    public class Text : Behaviour
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
        public bool interactable { get; set; } = true;
    }

    public class Slider : Behaviour
    {
        public class SliderEvent : UnityEvent<float> { }
        float current;
        public SliderEvent onValueChanged { get; } = new SliderEvent();
        public bool interactable { get; set; } = true;

        /// <summary>Setting a new value invokes onValueChanged.</summary>
        public float value
        {
            get => current;
            // Unlike Unity's Slider, which clamps a new value to its minValue to maxValue range (0
            // to 1 by default), this stub stores any value unclamped before comparing and
            // notifying.
            set
            {
                if (current == value) return;
                current = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Outline : Behaviour { }

    public class GridLayoutGroup : Behaviour
    {
        public Vector2 cellSize { get; set; }
        public Vector2 spacing { get; set; }
    }
}
