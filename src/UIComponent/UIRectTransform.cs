/*
 * Adds read-only size and corner helpers on top of this object's RectTransform, which is looked up
 * lazily and cached.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;

namespace UIComponent
{
    /// <summary>
    /// 一个用于获取UIRectTransform获取信息的接口
    /// </summary>
    public abstract class UIRectTransform : UIBehaviour
    {
        [InspectorReadOnly]
        protected RectTransform m_RectTransform;

		/// <summary>
		/// In order: bottom-left, top-left, top-right, bottom-right. Both corner properties use
		/// this order.
		/// </summary>
		protected readonly List<Vector2> CornersOffset = new List<Vector2>()
			{
				new Vector2(-1, -1),
				new Vector2(-1, 1),
				new Vector2(1, 1),
				new Vector2(1, -1)
			};

		public RectTransform RectTransform
		{
			get
			{
				if (m_RectTransform == null)
				{
					m_RectTransform = transform as RectTransform;
				}
				return m_RectTransform;
			}
		}


		public virtual float Width { get { return RectTransform.rect.width; } }
		public virtual float Height { get { return RectTransform.rect.height; } }
		public virtual  Vector2 RectSize { get { return RectTransform.rect.size; } }
		public Vector2 Position { get { return RectTransform.TransformPoint(RectTransform.rect.center); } } // 一般等同于 RectTransform.position
		public virtual Vector2 RectCenter { get { return RectTransform.rect.center; } }  // 相对于自身坐标的中心坐标，一般都是（0,0）
		public Vector2 Poivt { get { return RectTransform.pivot; } }

		/// <summary>
		/// The same array is reused on every call, so earlier results are overwritten on the next
		/// access.
		/// </summary>
		protected Vector3[] wouldCorners = new Vector3[4];
		public virtual Vector3[] WouldCorners
		{
			get
			{
				for (int i = 0; i < wouldCorners.Length; i++)
				{
					// Each corner is Position offset by half of Width and Height in the direction
					// of its CornersOffset entry.
					wouldCorners[i] = Position + new Vector2(CornersOffset[i][0] * Width / 2, CornersOffset[i][1] * Height / 2);
				}
				return wouldCorners;
			}
		}

		protected Vector2[] rectCorners = new Vector2[4];
		public virtual Vector2[] RectCorners
		{
			get
			{
				// Corners relative to the pivot. For example, with a width of 100, a height of 50
				// and a pivot of (0,0), bottom-left is (-50,-25) + (50,25) = (0,0) and top-right
				// is (100,50).
				for (int i = 0; i < rectCorners.Length; i++)
				{
					rectCorners[i] = new Vector2(CornersOffset[i][0] * Width / 2, CornersOffset[i][1] * Height / 2);

					for (int j = 0; j < 2; j++)
					{
						// Each array element is modified in place, so the += changes the stored
						// Vector2 and not a copy.
						rectCorners[i][j] += (0.5f - Poivt[j]) * RectSize[j];
					}
				}
				return rectCorners;
			}
		}
    }
}
