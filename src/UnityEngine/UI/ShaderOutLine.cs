/*
 * Writes each quad's UV bounds into the tangent of all six of its vertices, so a material shader
 * can read that quad's UV rectangle. The stream is walked six vertices at a time. The first and
 * fourth vertices give the corner UVs, which are ordered by x and packed as (minX, minY, maxX,
 * maxY).
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    [AddComponentMenu("UI/Effects/OutLineMaterial")]
    public class ShaderOutLine : BaseMeshEffect
    {
        public override void ModifyMesh(VertexHelper vh)
        {
            if (!IsActive())    return;

            vh.GetUIVertexStream(output);

            int count = output.Count;

            for (int i = 0; i < count; i+=6)
            {
                // A trailing group that starts within three vertices of the end stops the walk.
                if(i+3 >= count)
                    break;

                UIVertex uiv = output[i];
                UIVertex uiv2 = output[i + 1];
                UIVertex uiv3 = output[i + 2];
                UIVertex uiv4 = output[i + 3];
                UIVertex uiv5 = output[i + 4];
                UIVertex uiv6 = output[i + 5];

                Vector2 minUV = uiv.uv0;
                Vector2 maxUV = uiv4.uv0;

                // Only the x values are compared, and both y values swap along with them:
                // (0.3,0.1) and (0.1,0.2) become min (0.1,0.2) and max (0.3,0.1).
                if (minUV.x > maxUV.x)
                {
                    minUV = uiv4.uv0;
                    maxUV = uiv.uv0;
                }

                Vector4 uvVec = new Vector4(minUV.x, minUV.y, maxUV.x, maxUV.y);

                uiv.tangent = uvVec;
                uiv2.tangent = uvVec;
                uiv3.tangent = uvVec;
                uiv4.tangent = uvVec;
                uiv5.tangent = uvVec;
                uiv6.tangent = uvVec;
            
                output[i] = uiv;
                output[i + 1] = uiv2;
                output[i + 2] = uiv3;
                output[i + 3] = uiv4;
                output[i + 4] = uiv5;
                output[i + 5] = uiv6;
            }

            vh.Clear();
            vh.AddUIVertexTriangleStream(output);
        }

        /// <summary>
        /// Static, so every instance of this effect shares one list rather than keeping its own.
        /// </summary>
        private static List<UIVertex> output = new List<UIVertex>();
    }
}
