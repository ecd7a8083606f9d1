/*
 * Enlarges the first character of a Text. It takes the triangle stream and moves the first six
 * vertices, the first glyph's two triangles, upward by 2 × hight and leftward by 2 × witch. The
 * result is written back as the mesh.
 */
using Waiting.UGUI.Collections;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace Waiting.UGUI.Effects
{
    [RequireComponent(typeof(Text))]
    [AddComponentMenu("UI/Effects/FirstWordBigger")]
    public class FirstWordSize : BaseMeshEffect
    {
        /// <summary>
        /// The shifts are applied doubled. The default of 10 moves edges by 20 units.
        /// </summary>
        public int witch = 10;

        public int hight = 10;

        public override void ModifyMesh(VertexHelper vh)
        {
            if (!IsActive())
            {
                return;
            }

            List<UIVertex> verts = ListPool<UIVertex>.Get();
            vh.GetUIVertexStream(verts);

            ModifyVertices(verts);

            vh.Clear();
            vh.AddUIVertexTriangleStream(verts);
            ListPool<UIVertex>.Recycle(verts);
        }

        private void ModifyVertices(List<UIVertex> vList)
        {
            if (!IsActive() || vList == null || vList.Count == 0)
                return;

            // Fewer than six vertices means there is no complete glyph quad to stretch.
            if (vList.Count < 6) return;

            if (!(graphic is Text)) return;



            // UIVertex is a struct, so copies are edited and then written back into the list.
            UIVertex uiVer0, uiVer1, uiVer2, uiVer3, uiVer4, uiVer5;

            uiVer0 = vList[0]; uiVer1 = vList[1]; uiVer2 = vList[2]; uiVer3 = vList[3];
            uiVer4 = vList[4]; uiVer5 = vList[5];

            // Entries 0 and 5 share a corner and move both up and left, 1 moves up, 4 moves left,
            // and 2 and 3 stay put. The quad therefore grows up and left while one corner stays
            // fixed.
            uiVer0.position.y += 2 * hight;
            uiVer0.position.x -= 2 * witch;

            uiVer1.position.y += 2 * hight;

            uiVer4.position.x -= 2 * witch;

            uiVer5.position.y += 2 * hight;
            uiVer5.position.x -= 2 * witch;


            vList[0] = uiVer0; vList[1] = uiVer1; vList[2] = uiVer2; vList[3] = uiVer3;
            vList[4] = uiVer4; vList[5] = uiVer5;
        }
    }
}
