// Stand-in for the Unity engine: Canvas (a root canvas spans the screen in screen-pixel world space), CanvasGroup, CanvasRenderer.
namespace UnityEngine
{
    public enum RenderMode
    {
        ScreenSpaceOverlay = 0,
        ScreenSpaceCamera = 1,
        WorldSpace = 2
    }

    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        private RenderMode _renderMode;
        private float _scaleFactor = 1f;

        public RenderMode renderMode
        {
            get { return _renderMode; }
            set
            {
                _renderMode = value;
                UpdateRootRect();
            }
        }

        public Camera worldCamera { get; set; }

        public float scaleFactor
        {
            get { return _scaleFactor; }
            set
            {
                _scaleFactor = Mathf.Max(0.01f, value);
                UpdateRootRect();
            }
        }

        public bool isRootCanvas
        {
            get
            {
                Transform p = transform.parent;
                return p == null || p.GetComponentInParent<Canvas>() == null;
            }
        }

        /// <summary>A screen-space root canvas covers the screen: world units are screen pixels.</summary>
        internal void UpdateRootRect()
        {
            RectTransform rt = this != null ? transform as RectTransform : null;
            // A Screen Space - Camera canvas is laid out in screen pixels like an overlay here,
            // with worldCamera ignored. Unity places it in front of worldCamera at its plane
            // distance.
            if (rt == null || _renderMode == RenderMode.WorldSpace || !isRootCanvas)
                return;
            Vector2 size = new Vector2(Screen.width, Screen.height) / _scaleFactor;
            Vector3 scale = new Vector3(_scaleFactor, _scaleFactor, _scaleFactor);
            Vector3 position = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f);
            if (rt.anchorMin != Vector2.zero || rt.anchorMax != Vector2.zero)
            {
                rt.anchorMin = Vector2.zero;
                rt.anchorMax = Vector2.zero;
            }
            if (rt.pivot != new Vector2(0.5f, 0.5f))
                rt.pivot = new Vector2(0.5f, 0.5f);
            if (rt.sizeDelta != size)
                rt.sizeDelta = size;
            if (rt.localScale != scale)
                rt.localScale = scale;
            if (rt.position != position)
                rt.position = position;
        }
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;

        public bool interactable { get; set; } = true;

        public bool blocksRaycasts { get; set; } = true;

        /// <summary>Whether every enabled group from go upwards lets its selectables interact.</summary>
        internal static bool AllowsInteraction(GameObject go)
        {
            // No ignoreParentGroups flag exists here, so every ancestor group counts. In Unity, a
            // group with that flag shields its subtree from the groups above it.
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                foreach (CanvasGroup group in t.GetComponents<CanvasGroup>())
                {
                    if (group.enabled && !group.interactable)
                        return false;
                }
            }
            return true;
        }
    }

    public sealed class CanvasRenderer : Component
    {
    }

    public static class RectTransformUtility
    {
        /// <summary>
        /// Screen-space canvases sit in screen-pixel world space here, so a screen point is taken as a world point
        /// in the rect's plane whatever the camera.
        /// </summary>
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint)
        {
            return RectangleContainsScreenPoint(rect, screenPoint, null);
        }

        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            if (rect == null)
                return false;
            rect.SyncUpwards();
            Vector3 local = rect.InverseTransformPoint(new Vector3(screenPoint.x, screenPoint.y, rect.position.z));
            return rect.rect.Contains(new Vector2(local.x, local.y));
        }
    }
}
