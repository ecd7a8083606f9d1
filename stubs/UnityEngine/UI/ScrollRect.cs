// Stand-in for the Unity engine: UnityEngine.UI.ScrollRect (normalized positions from the content and viewport rects).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Unlike Unity's ScrollRect, this stub has no dragging, scroll-wheel input, inertia,
    /// elasticity, clamping or scrollbars, so the content moves only when its anchoredPosition or a
    /// normalized position is set.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour
    {
        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2>
        {
        }

        [SerializeField] private RectTransform m_Content;
        [SerializeField] private bool m_Horizontal = true;
        [SerializeField] private bool m_Vertical = true;
        [SerializeField] private RectTransform m_Viewport;
        [SerializeField] private ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();

        private Vector2 m_Velocity;
        private Vector2 m_PrevPosition;

        public RectTransform content { get { return m_Content; } set { m_Content = value; } }
        public bool horizontal { get { return m_Horizontal; } set { m_Horizontal = value; } }
        public bool vertical { get { return m_Vertical; } set { m_Vertical = value; } }
        public RectTransform viewport { get { return m_Viewport; } set { m_Viewport = value; } }
        public ScrollRectEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

        protected RectTransform viewRect
        {
            get { return m_Viewport != null ? m_Viewport : transform as RectTransform; }
        }

        public Vector2 normalizedPosition
        {
            get { return new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition); }
            set
            {
                SetNormalizedPosition(value.x, 0);
                SetNormalizedPosition(value.y, 1);
            }
        }

        public float horizontalNormalizedPosition
        {
            get { return GetNormalizedPosition(0); }
            set { SetNormalizedPosition(value, 0); }
        }

        /// <summary>0 when the content's bottom is at the viewport's bottom, 1 when its top is at the viewport's top.</summary>
        public float verticalNormalizedPosition
        {
            get { return GetNormalizedPosition(1); }
            set { SetNormalizedPosition(value, 1); }
        }

        /// <summary>Raises onValueChanged once a frame when the content has moved, as Unity does.</summary>
        protected virtual void LateUpdate()
        {
            if (m_Content == null)
                return;
            Vector2 position = m_Content.anchoredPosition;
            // Only a change of the content's anchored position raises the event here, whereas
            // Unity's LateUpdate also raises it when the content or viewport bounds change, as on
            // a resize.
            if (position != m_PrevPosition)
            {
                m_PrevPosition = position;
                m_OnValueChanged.Invoke(normalizedPosition);
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (m_Content != null)
                m_PrevPosition = m_Content.anchoredPosition;
        }

        protected override void OnDisable()
        {
            m_Velocity = Vector2.zero;
            base.OnDisable();
        }

        private float GetNormalizedPosition(int axis)
        {
            Vector2 viewMin, viewMax, contentMin, contentMax;
            if (!GetBounds(out viewMin, out viewMax, out contentMin, out contentMax))
                return 0f;
            float contentSize = contentMax[axis] - contentMin[axis];
            float viewSize = viewMax[axis] - viewMin[axis];
            if (contentSize <= viewSize || Mathf.Approximately(contentSize, viewSize))
                return viewMin[axis] > contentMin[axis] ? 1f : 0f;
            return (viewMin[axis] - contentMin[axis]) / (contentSize - viewSize);
        }

        private void SetNormalizedPosition(float value, int axis)
        {
            Vector2 viewMin, viewMax, contentMin, contentMax;
            if (!GetBounds(out viewMin, out viewMax, out contentMin, out contentMax))
                return;
            float hiddenLength = (contentMax[axis] - contentMin[axis]) - (viewMax[axis] - viewMin[axis]);
            float contentBoundsMinPosition = viewMin[axis] - value * hiddenLength;
            Vector2 anchored = m_Content.anchoredPosition;
            float newAnchoredPosition = anchored[axis] + contentBoundsMinPosition - contentMin[axis];
            if (Mathf.Abs(anchored[axis] - newAnchoredPosition) > 0.01f)
            {
                anchored[axis] = newAnchoredPosition;
                m_Content.anchoredPosition = anchored;
                m_Velocity[axis] = 0f;
            }
        }

        /// <summary>
        /// The viewport rect and the content's corners, both in viewport space; content smaller than the viewport is
        /// grown to its size around the content's pivot.
        /// </summary>
        private bool GetBounds(out Vector2 viewMin, out Vector2 viewMax, out Vector2 contentMin, out Vector2 contentMax)
        {
            viewMin = viewMax = contentMin = contentMax = Vector2.zero;
            RectTransform view = viewRect;
            if (m_Content == null || view == null)
                return false;
            Rect viewRectangle = view.rect;
            viewMin = viewRectangle.min;
            viewMax = viewRectangle.max;

            var corners = new Vector3[4];
            m_Content.GetWorldCorners(corners);
            contentMin = new Vector2(float.MaxValue, float.MaxValue);
            contentMax = new Vector2(float.MinValue, float.MinValue);
            foreach (Vector3 corner in corners)
            {
                Vector3 p = view.InverseTransformPoint(corner);
                contentMin = Vector2.Min(contentMin, new Vector2(p.x, p.y));
                contentMax = Vector2.Max(contentMax, new Vector2(p.x, p.y));
            }

            Vector2 size = contentMax - contentMin;
            Vector2 center = (contentMin + contentMax) * 0.5f;
            Vector2 excess = (viewMax - viewMin) - size;
            Vector2 pivot = m_Content.pivot;
            for (int axis = 0; axis < 2; axis++)
            {
                if (excess[axis] > 0f)
                {
                    center[axis] -= excess[axis] * (pivot[axis] - 0.5f);
                    size[axis] = viewMax[axis] - viewMin[axis];
                }
            }
            contentMin = center - size * 0.5f;
            contentMax = center + size * 0.5f;
            return true;
        }
    }
}
