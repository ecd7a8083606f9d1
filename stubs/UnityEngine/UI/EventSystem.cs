// Stand-in for the Unity engine: EventSystem, event data, the pointer handler interfaces.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> _systems = new List<EventSystem>();
        private GameObject _selected;

        public static EventSystem current
        {
            get
            {
                _systems.RemoveAll(s => s == null);
                // The most recently enabled system is returned here, and there is no setter; Unity
                // returns the first enabled one and lets a setter move another system to the
                // front.
                return _systems.Count > 0 ? _systems[_systems.Count - 1] : null;
            }
        }

        public GameObject currentSelectedGameObject
        {
            get { return _selected; }
        }

        public void SetSelectedGameObject(GameObject selected)
        {
            // The object is only stored; Unity also sends deselect and select events to the old
            // and new objects.
            _selected = selected;
        }

        /// <summary>No pointer input reaches the stand-in, so no pointer is ever over the UI.</summary>
        public bool IsPointerOverGameObject()
        {
            return false;
        }

        public bool IsPointerOverGameObject(int pointerId)
        {
            return false;
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            _systems.Add(this);
        }

        protected override void OnDisable()
        {
            _systems.Remove(this);
            base.OnDisable();
        }
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton
        {
            Left = 0,
            Right = 1,
            Middle = 2
        }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }

        public Vector2 position { get; set; }
        public InputButton button { get; set; }
    }

    public interface IEventSystemHandler
    {
    }

    public interface IPointerEnterHandler : IEventSystemHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler : IEventSystemHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}
