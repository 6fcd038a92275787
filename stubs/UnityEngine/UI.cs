// Stand-in for Unity's UI components (UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems):
// they hold their values so the host and tests can read them; a Button's onClick runs its listeners.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        /// <summary>
        /// Only listeners added in code run here; Unity's UnityEvent also calls persistent
        /// listeners set in the Inspector.
        /// </summary>
        public void Invoke() { foreach (UnityAction a in listeners.ToArray()) a(); }
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData { }
    public class PointerEventData : BaseEventData { }
    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
    }

    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 14;
        public TextAnchor alignment;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent : UnityEngine.Events.UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class ScrollRect : Behaviour
    {
        public RectTransform content;
        public float horizontalNormalizedPosition;
        public float verticalNormalizedPosition;
    }
}
