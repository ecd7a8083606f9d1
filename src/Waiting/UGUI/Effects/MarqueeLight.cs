/*
 * Replaces an Image's mesh with four light bars, one for each entry of RectCorners. ModifyMesh
 * duplicates the Image's vertex block, and ApplyNewVerte reshapes each block into a bar. Bars 1
 * and 3 travel along x in opposite directions, and bars 0 and 2 along y. Each bar's position,
 * length and alpha come from xRange/yRange, xWidth/yHeight and xAlpha/yAlpha. DOTween tweens built
 * in Awake animate these values and mark the vertices dirty. The x pass and the y pass restart
 * each other on completion, so they loop with fixed pauses between them.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;
using Waiting.UGUI.Collections;
namespace Waiting.UGUI.Effects
{
    [AddComponentMenu("UI/Effects/MarqueeLight")]

    public class MarqueeLight : UIBaseEffect
    {

        /// <summary>
        /// Bar size before ScaleFactor is applied. For the horizontal bars (odd indices) x is the
        /// length along travel and y the thickness. For the vertical bars ySize.x is the length,
        /// because ApplyNewVerte swaps axes for even indices.
        /// </summary>
        [SerializeField]
        private Vector2 m_x_size = new Vector2(10, 10);
        [SerializeField]
        private Vector2 m_y_size = new Vector2(10, 10);

        /// <summary>
        /// The getter scales by ScaleFactor, while the setter stores the value unscaled.
        /// </summary>
        public Vector2 xSize
        {
            get
            {

                return m_x_size * ScaleFactor;
            }
            set
            {
                m_x_size = value;
            }
        }
        public Vector2 ySize
        {
            get
            {

                return m_y_size * ScaleFactor;
            }
            set
            {
                m_y_size = value;

            }
        }



        [Header("不为0则表示开始的相对位置")]
        [Range(0,1)]
        public float xRange=0;
        [Range(0, 1)]
        public float yRange=0;
        /// <summary>
        /// Alpha byte for the horizontal bars. yAlpha plays the same role for the vertical bars.
        /// The tweens in Awake move both between 0 and 255.
        /// </summary>
        [Range(0,255)]
        public int xAlpha;
        [Range(0, 255)]
        public int yAlpha;
        [Range(0, 1)]
        [Header("不为0则表示Width比例最小值")]
        public float xWidth;
        [Header("不为0则表示Height比例最小值")]
        [Range(0, 1)]
        public float yHeight;
       
        public float xMoveTime=3f;
        public float yMoveTime = 1f;
        public float xAlphaTime = 0.2f;
        public float yAlphaTime = 0.2f;
        Tweener xMoveTween;
        Tweener yMoveTween;
        Tweener xAlphaTween;
        Tweener yAlphaTween;
        Tweener xAlphaHideTween;
        Tweener yAlphaHideTween;
        Tweener xWidthTween;
        Tweener yHeightTween;
        /// <summary>
        /// Used as the easing curves of xWidthTween and yHeightTween, so they shape how the bar
        /// length changes during a pass.
        /// </summary>
        public AnimationCurve xWidthCurve = new AnimationCurve();
        public AnimationCurve yWidthCurve = new AnimationCurve();
     
      
        
        /// <summary>
        /// Zero, so bar vertices and corners are laid out around the local origin.
        /// </summary>
        public override Vector2 RectCenter
        {
            get
            {
                return Vector2.zero;
            }
        }
        public override void ModifyMesh(VertexHelper vh)
        {
            if (!IsActive())
            {
                return;
            }
            List<UIVertex> verts = ListPool<UIVertex>.Get();
            vh.GetUIVertexStream(verts);

            // Four blocks of the original vertex count end up in the list.
            var neededCpacity = verts.Count * 4;
            if (verts.Capacity < neededCpacity)
                verts.Capacity = neededCpacity;
            // Each call with add = true appends an untouched copy of its block before reshaping
            // it, and that copy is the next call's range. The last call appends nothing, so none
            // of the original Image remains visible. For a 6-vertex quad, entries 0–5, 6–11, 12–17
            // and 18–23 become bars 0 to 3.
            var start = 0;
            var end = verts.Count;
            ApplyNewVerte(verts, start, end, 0, true);
            start = end;
            end = verts.Count;
            ApplyNewVerte(verts, start, end, 1, true);
            start = end;
            end = verts.Count;
            ApplyNewVerte(verts, start, end, 2, true);
            start = end;
            end = verts.Count;
            ApplyNewVerte(verts, start, end, 3, false);
         

            vh.Clear();
            vh.AddUIVertexTriangleStream(verts);
            ListPool<UIVertex>.Recycle(verts);
        }

        public void ApplyNewVerte(List<UIVertex> verts,int start,int end,int index,bool add=false)
        {          
            // On an early return nothing is appended, so the later calls in ModifyMesh get empty
            // ranges and the mesh stays as it was.
            if (verts == null || verts.Count < 6 || !IsActive() || !(graphic is Image))
                return;


            UIVertex uiVerte;
            var neededCpacity = verts.Count + end - start;
            if (verts.Capacity < neededCpacity)
                verts.Capacity = neededCpacity;
            var x = 0f;
            var y = 0f;
          
            for (int i = start; i < end; i++)
            {
                uiVerte = verts[i];              

                // The copy is appended before the vertex is edited, so it keeps the original
                // position for the next block.
                if (add)
                    verts.Add(uiVerte);


                 Vector3 wp1 = uiVerte.position;
                Vector2 size;
                Vector2 size2;

                // size holds the current length (the full length scaled by xWidth or yHeight) and
                // the thickness. size2 keeps the full, unscaled length.
                if (index % 2==1)
                {
                    size = xSize;
                    size2 = size;
                    size.x = size.x * xWidth;
                }
                else {
                    size = ySize;
                    size2 = size; 
                    size.x= size.x * yHeight;

                }



                // Travel is range × (extent − full length − current length). For example, Height
                // 100, ySize.x 10, yHeight 0.5 and yRange 1 give 100 − 10 − 5 = 85 for bar 0 and
                // −85 for bar 2.
                switch (index)
                {
                    case 0:
                        uiVerte.color.a = (byte)Mathf.Clamp(yAlpha, 0, 255);
                           x = 0f; y = yRange * (Height - size2.x - size.x);
                        break;
                    case 1:
                        uiVerte.color.a = (byte)Mathf.Clamp(xAlpha, 0, 255);
                        x = xRange * (Width - size2.x - size.x); y = 0f;
                        break;
                    case 2:
                        uiVerte.color.a = (byte)Mathf.Clamp(yAlpha, 0, 255);
                        x = 0.0f; y = -yRange * (Height - size2.x - size.x);
                        break;
                    case 3:
                        uiVerte.color.a = (byte)Mathf.Clamp(xAlpha, 0, 255);
                        x = -xRange * (Width - size2.x - size.x); y = 0f;
                        break;
                    default:
                        break;
                }

                // ImageOffset is indexed by the vertex's position within its block, not by i.
                wp1.x = RectCenter.x + ImageOffset[i - start][0] * size.x; 
                wp1.y = RectCenter.y + ImageOffset[i - start][1] * size.y;


             
                // The Vector3 converts to a Vector4 with w = 0, so only the matrix's rotation and
                // scale apply, not its translation.
                wp1 = RectTransform.worldToLocalMatrix * wp1;
                // Vertical bars swap axes, so the length computed along x lies along y.
                if (index % 2==0)
                {
                    float tempWp1=wp1.x;
                    wp1.x = wp1.y;
                    wp1.y = tempWp1;

                }

            

                // Each bar is placed at its corner plus its current travel.
                wp1 += new Vector3(RectCorners[index][0] + x, RectCorners[index][1] + y, 0);



                uiVerte.position = wp1;

                verts[i] = uiVerte;
            }


        }

        /// <summary>
        /// The getter recomputes and returns the shared rectCorners array on every read, and
        /// ApplyNewVerte reads it once per vertex. Each corner is half the rect size along its
        /// CornersOffset, pulled inward by the bar's size, with axes swapped for even indices to
        /// match the vertical bars.
        /// </summary>
        public override Vector2[] RectCorners
        {
            get
            {
                for (int i = 0; i < rectCorners.Length; i++)
                {
                    rectCorners[i] = RectCenter + new Vector2( CornersOffset[i][0] * Width / 2f, CornersOffset[i][1] * Height / 2f)-(i%2==1? new Vector2(CornersOffset[i][0] * xSize.x, CornersOffset[i][1] * xSize.y): new Vector2(CornersOffset[i][0] * ySize.y, CornersOffset[i][1] * ySize.x));
               
                    for (int p = 0; p < 2; p++)
                    {
                        // With Poivt at 0.5 on an axis, this shift is zero.
                        rectCorners[i][p] += (0.5f - Poivt[p]) * RectSize[p];

                    }
                }
               
                return rectCorners;
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            // Awake has already created xMoveTween, and each enable restarts the loop from the x
            // pass.
            xMoveTween.Restart(true);
        }
        protected override void OnDisable()
        {
            base.OnDisable();
            // Both move tweens are paused, which stops the chain, since each one only triggers the
            // other on completion.
            xMoveTween.Pause();
            yMoveTween.Pause();

        }


        /// <summary>
        /// Every tween keeps itself alive (SetAutoKill(false)) and starts paused, so it can be
        /// restarted again and again. The move tweens run linearly from the current range to 1 and
        /// mark the vertices dirty on each update.
        /// </summary>
        protected override  void Awake()
        {
            xMoveTween=
            DOTween.To(() => xRange, pNewValue => { xRange = pNewValue; }, 1, xMoveTime).SetAutoKill(false).SetEase(Ease.Linear).OnUpdate(() =>{ graphic.SetVerticesDirty(); })  .Pause();
            yMoveTween =
            DOTween.To(() => yRange, pNewValue => { yRange = pNewValue; }, 1, yMoveTime).SetAutoKill(false).SetEase(Ease.Linear).OnUpdate(() => { graphic.SetVerticesDirty(); }).Pause();
            // Each pass fades a bar in from 0 to 255 at its start. The fade-out from 255 to 0 is
            // delayed so it ends with the move. With the defaults it starts at 3 − 0.2 = 2.8 s.
            xAlphaHideTween = DOTween.To(() => xAlpha, pNewValue => { xAlpha = pNewValue; }, 0, xAlphaTime).SetAutoKill(false).SetEase(Ease.InQuart).Pause().ChangeStartValue(255);
            yAlphaHideTween = DOTween.To(() => yAlpha, pNewValue => { yAlpha = pNewValue; }, 0, yAlphaTime).SetAutoKill(false).SetEase(Ease.InQuart).Pause().ChangeStartValue(255);
            xAlphaTween = DOTween.To(() => xAlpha, pNewValue => { xAlpha = pNewValue; }, 255, xAlphaTime).SetAutoKill(false).SetEase(Ease.InQuart).Pause().ChangeStartValue(0);
            yAlphaTween = DOTween.To(() => yAlpha, pNewValue => { yAlpha = pNewValue; }, 255, yAlphaTime).SetAutoKill(false).SetEase(Ease.InQuart).Pause().ChangeStartValue(0);
            xWidthTween = DOTween.To(() => xWidth, pNewValue => { xWidth = pNewValue; }, 1, xMoveTime).SetAutoKill(false).SetEase(xWidthCurve).Pause();
            yHeightTween = DOTween.To(() => yHeight, pNewValue => { yHeight = pNewValue; }, 1, yMoveTime).SetAutoKill(false).SetEase(yWidthCurve).Pause();
            // Each time the x move plays, it restarts the width growth and both alpha fades for
            // the horizontal bars.
            xMoveTween.OnPlay(() => { xWidthTween.Restart(true); xAlphaTween.Restart(true); xAlphaHideTween.Restart(true,xMoveTime-xAlphaTime); });
            // When the x pass completes, the y pass starts after 0.5 s. When the y pass completes,
            // the x pass starts again after 3 s.
            xMoveTween.OnComplete(() => { yMoveTween.Restart(true,0.5f); });
            yMoveTween.OnPlay(() => { yHeightTween.Restart(true); yAlphaTween.Restart(true); yAlphaHideTween.Restart(true, yMoveTime - yAlphaTime); });
            yMoveTween.OnComplete(() => { xMoveTween.Restart(true,3f); });
            // Starts the first x pass as soon as the tweens exist.
            xMoveTween.Restart(true);

        }

    }
}
