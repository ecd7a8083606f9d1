using UnityEngine;
using UnityEngine.UI;

namespace Waiting.UGUI.Effects
{
    /// <summary>
    /// Base of the mesh effects that redraw a graphic's rect: its size, pivot and corners in the
    /// graphic's local space.
    /// </summary>
    [RequireComponent(typeof(Graphic))]
    public abstract class UIBaseEffect : BaseMeshEffect
    {
        /// <summary>
        /// Corner directions in Unity's corner order: bottom-left, top-left, top-right, bottom-right.
        /// </summary>
        protected static readonly Vector2[] CornersOffset =
        {
            new Vector2(-1f, -1f),
            new Vector2(-1f, 1f),
            new Vector2(1f, 1f),
            new Vector2(1f, -1f)
        };

        /// <summary>
        /// Direction of each vertex of a quad's triangle stream (bottom-left, top-left, top-right,
        /// top-right, bottom-right, bottom-left) from its centre.
        /// </summary>
        protected static readonly Vector2[] ImageOffset =
        {
            new Vector2(-1f, -1f),
            new Vector2(-1f, 1f),
            new Vector2(1f, 1f),
            new Vector2(1f, 1f),
            new Vector2(1f, -1f),
            new Vector2(-1f, -1f)
        };

        protected readonly Vector2[] rectCorners = new Vector2[4];

        protected RectTransform RectTransform
        {
            get { return graphic.rectTransform; }
        }

        protected Vector2 RectSize
        {
            get { return RectTransform.rect.size; }
        }

        protected float Width
        {
            get { return RectSize.x; }
        }

        protected float Height
        {
            get { return RectSize.y; }
        }

        protected Vector2 Poivt
        {
            get { return RectTransform.pivot; }
        }

        /// <summary>
        /// The canvas scale factor, 1 outside a canvas.
        /// </summary>
        protected float ScaleFactor
        {
            get { return graphic.canvas != null ? graphic.canvas.scaleFactor : 1f; }
        }

        /// <summary>
        /// Centre of the rect in local space.
        /// </summary>
        public virtual Vector2 RectCenter
        {
            get { return RectTransform.rect.center; }
        }

        /// <summary>
        /// The rect's corners in local space, in CornersOffset order.
        /// </summary>
        public virtual Vector2[] RectCorners
        {
            get
            {
                for (int i = 0; i < rectCorners.Length; i++)
                {
                    rectCorners[i] = RectCenter + new Vector2(CornersOffset[i].x * Width / 2f, CornersOffset[i].y * Height / 2f);
                }
                return rectCorners;
            }
        }
    }
}
