// Stand-in for the Unity engine: RectTransform (rect from anchors, size and the parent's rect), DrivenRectTransformTracker.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class RectTransform : Transform
    {
        public enum Axis
        {
            Horizontal = 0,
            Vertical = 1
        }

        private Vector2 _anchorMin = new Vector2(0.5f, 0.5f);
        private Vector2 _anchorMax = new Vector2(0.5f, 0.5f);
        private Vector2 _sizeDelta = new Vector2(100f, 100f);
        private Vector2 _pivot = new Vector2(0.5f, 0.5f);

        // Unity stores anchoredPosition and drives localPosition from it. Here localPosition belongs to Transform, so
        // anchoredPosition is kept together with the parent and localPosition it was last in step with.
        private Vector2 _anchoredPosition;
        private Transform _syncedParent;
        private Vector3 _syncedLocal;

        public Rect rect
        {
            get
            {
                Vector2 size = Size;
                return new Rect(-_pivot.x * size.x, -_pivot.y * size.y, size.x, size.y);
            }
        }

        public Vector2 anchorMin
        {
            get { return _anchorMin; }
            set { KeepingPositions(() => _anchorMin = value); }
        }

        public Vector2 anchorMax
        {
            get { return _anchorMax; }
            set { KeepingPositions(() => _anchorMax = value); }
        }

        public Vector2 sizeDelta
        {
            get { return _sizeDelta; }
            set { KeepingPositions(() => _sizeDelta = value); }
        }

        public Vector2 pivot
        {
            get { return _pivot; }
            set { KeepingPositions(() => _pivot = value); }
        }

        /// <summary>The pivot's position relative to the reference point the anchors give in the parent's rect.</summary>
        public Vector2 anchoredPosition
        {
            get
            {
                Resync();
                return _anchoredPosition;
            }
            set
            {
                Vector2 p = AnchorReference(parent) + value;
                localPosition = new Vector3(p.x, p.y, localPosition.z);
                _anchoredPosition = value;
                _syncedParent = parent;
                _syncedLocal = localPosition;
            }
        }

        public Vector3 anchoredPosition3D
        {
            get
            {
                Vector2 p = anchoredPosition;
                return new Vector3(p.x, p.y, localPosition.z);
            }
            set
            {
                localPosition = new Vector3(localPosition.x, localPosition.y, value.z);
                anchoredPosition = new Vector2(value.x, value.y);
            }
        }

        public Vector2 offsetMin
        {
            get { return anchoredPosition - Vector2.Scale(_sizeDelta, _pivot); }
            set
            {
                Vector2 offset = value - offsetMin;
                KeepingPositions(() => _sizeDelta -= offset, Vector2.Scale(offset, Vector2.one - _pivot));
            }
        }

        public Vector2 offsetMax
        {
            get { return anchoredPosition + Vector2.Scale(_sizeDelta, Vector2.one - _pivot); }
            set
            {
                Vector2 offset = value - offsetMax;
                KeepingPositions(() => _sizeDelta += offset, Vector2.Scale(offset, _pivot));
            }
        }

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            int i = (int)axis;
            Vector2 delta = _sizeDelta;
            delta[i] = size - ParentSize()[i] * (_anchorMax[i] - _anchorMin[i]);
            sizeDelta = delta;
        }

        public void GetLocalCorners(Vector3[] fourCornersArray)
        {
            if (fourCornersArray == null || fourCornersArray.Length < 4)
            {
                Debug.LogError("Calling GetLocalCorners with an array that is null or has less than 4 elements.");
                return;
            }
            Rect r = rect;
            fourCornersArray[0] = new Vector3(r.xMin, r.yMin, 0f);
            fourCornersArray[1] = new Vector3(r.xMin, r.yMax, 0f);
            fourCornersArray[2] = new Vector3(r.xMax, r.yMax, 0f);
            fourCornersArray[3] = new Vector3(r.xMax, r.yMin, 0f);
        }

        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            if (fourCornersArray == null || fourCornersArray.Length < 4)
            {
                Debug.LogError("Calling GetWorldCorners with an array that is null or has less than 4 elements.");
                return;
            }
            GetLocalCorners(fourCornersArray);
            // Unity keeps every localPosition current as rects change; here a position is only
            // brought in step when it is read, so the chain up to the root is resynced before
            // TransformPoint uses it.
            SyncUpwards();
            for (int i = 0; i < 4; i++)
                fourCornersArray[i] = TransformPoint(fourCornersArray[i]);
        }

        private Vector2 Size
        {
            get { return Vector2.Scale(ParentSize(), _anchorMax - _anchorMin) + _sizeDelta; }
        }

        private Vector2 ParentSize()
        {
            RectTransform parentRect = parent as RectTransform;
            return parentRect != null ? parentRect.Size : Vector2.zero;
        }

        /// <summary>The point in the parent's space that anchoredPosition is measured from.</summary>
        private Vector2 AnchorReference(Transform parentTransform)
        {
            RectTransform parentRect = parentTransform as RectTransform;
            if (parentRect == null)
                return Vector2.zero;
            Rect r = parentRect.rect;
            Vector2 anchor = Vector2.Scale(_anchorMin, Vector2.one - _pivot) + Vector2.Scale(_anchorMax, _pivot);
            return new Vector2(r.x + r.width * anchor.x, r.y + r.height * anchor.y);
        }

        /// <summary>
        /// Brings anchoredPosition and localPosition back in step: a transform moved directly gets its anchoredPosition
        /// from localPosition; one given a new parent with its local values kept (SetParent(p, false), Instantiate under
        /// a parent) keeps its anchoredPosition, as in Unity, and its localPosition follows.
        /// </summary>
        private void Resync()
        {
            Transform p = parent;
            Vector3 local = localPosition;
            bool sameParent = ReferenceEquals(p, _syncedParent);
            bool sameLocal = local == _syncedLocal;
            if (sameParent && sameLocal)
                return;
            if (sameLocal)
            {
                Vector2 r = AnchorReference(p) + _anchoredPosition;
                local = new Vector3(r.x, r.y, local.z);
                localPosition = local;
            }
            else
            {
                _anchoredPosition = new Vector2(local.x, local.y) - AnchorReference(p);
            }
            _syncedParent = p;
            _syncedLocal = local;
        }

        /// <summary>Resyncs this transform and its ancestors, so world positions read after it are Unity's.</summary>
        internal void SyncUpwards()
        {
            for (Transform t = this; t != null; t = t.parent)
                (t as RectTransform)?.Resync();
        }

        internal override void OnTransformParentChangedInternal()
        {
            Resync();
            base.OnTransformParentChangedInternal();
        }

        internal override void CopyPlacementFrom(Transform other)
        {
            base.CopyPlacementFrom(other);
            if (other is RectTransform)
                return;
            _syncedParent = other.parent;
            _syncedLocal = localPosition;
            _anchoredPosition = new Vector2(_syncedLocal.x, _syncedLocal.y) - AnchorReference(other.parent);
        }

        /// <summary>
        /// Applies a change to the rect while this transform and every RectTransform below it keep their
        /// anchoredPosition (plus shift for this one), as Unity stores anchoredPosition and drives the position from it.
        /// </summary>
        private void KeepingPositions(Action change, Vector2 shift = default(Vector2))
        {
            var kept = new List<KeyValuePair<RectTransform, Vector2>>();
            Collect(this, kept);
            Vector2 size = Size;
            change();
            kept[0] = new KeyValuePair<RectTransform, Vector2>(this, kept[0].Value + shift);
            foreach (var pair in kept)
                pair.Key.anchoredPosition = pair.Value;
            if (Size != size)
                NotifyDimensionsChanged();
        }

        private static void Collect(RectTransform rt, List<KeyValuePair<RectTransform, Vector2>> kept)
        {
            kept.Add(new KeyValuePair<RectTransform, Vector2>(rt, rt.anchoredPosition));
            for (int i = 0; i < rt.childCount; i++)
            {
                RectTransform child = rt.GetChild(i) as RectTransform;
                if (child != null)
                    Collect(child, kept);
            }
        }

        private void NotifyDimensionsChanged()
        {
            // Only this object's UIBehaviours are told, and only when its own size changed; a
            // child whose size follows from stretched anchors hears nothing, whereas Unity sends
            // OnRectTransformDimensionsChange to each object whose rect changes, scripts that are
            // not UIBehaviours included.
            foreach (var behaviour in GetComponents<EventSystems.UIBehaviour>())
                behaviour.SendRectTransformDimensionsChange();
        }
    }

    /// <summary>
    /// Only some of Unity's flags are here (no pivot, rotation, scale or Z flags, nor All); the
    /// ones given keep Unity's values, so combinations of them still match.
    /// </summary>
    [Flags]
    public enum DrivenTransformProperties
    {
        None = 0,
        AnchoredPositionX = 2,
        AnchoredPositionY = 4,
        AnchorMinX = 256,
        AnchorMinY = 512,
        AnchorMaxX = 1024,
        AnchorMaxY = 2048,
        SizeDeltaX = 4096,
        SizeDeltaY = 8192,
        AnchoredPosition = AnchoredPositionX | AnchoredPositionY,
        Anchors = AnchorMinX | AnchorMinY | AnchorMaxX | AnchorMaxY,
        SizeDelta = SizeDeltaX | SizeDeltaY
    }

    /// <summary>Marks properties a layout component drives; Unity uses the marks only in its editor, so nothing is kept.</summary>
    public struct DrivenRectTransformTracker
    {
        public void Add(Object driver, RectTransform rectTransform, DrivenTransformProperties drivenProperties)
        {
        }

        public void Clear()
        {
        }
    }
}
