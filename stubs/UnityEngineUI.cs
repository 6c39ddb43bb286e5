// Stand-in for Unity's UI, event and pointer types (UnityEngine.UI, UnityEngine.Events,
// UnityEngine.EventSystems), with only what the game's pages call. A host's tap reaches a
// Button through EngineLoop.Tap, and a drag reaches the drag handlers through EngineLoop.Drag.
namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private UnityAction listeners;

        public void AddListener(UnityAction call) => listeners += call;
        public void Invoke() => listeners?.Invoke();
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Text : Behaviour
    {
        public string text = string.Empty;
    }

    public class Image : Behaviour
    {
        public float fillAmount = 1f;
    }

    public class RawImage : Behaviour
    {
        public Texture2D texture;
    }

    public class Button : Behaviour
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class Slider : Behaviour
    {
        public float minValue;
        public float maxValue = 1f;
        private float current;

        /// <summary>Clamped to minValue..maxValue.</summary>
        public float value
        {
            get => current;
            set => current = Mathf.Clamp(value, minValue, maxValue);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
        public Vector2 pressPosition;
    }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }
}
