using System;
using UnityEngine;

/// <summary>
/// Baked lightmap placement of this object's renderer, one entry per scene object index, so a copy
/// spawned in place of a scene object takes that object's lightmap.
/// </summary>
public class LightmapObj : MonoBehaviour
{
    [Serializable]
    public class LightInfo
    {
        public int LightmapIndex = -1;
        public Vector4 LightmapScaleOffset = new Vector4(1f, 1f, 0f, 0f);
    }

    public LightInfo[] LightInfos = new LightInfo[0];

    public void SetLightInfo(int objIndex)
    {
        if (objIndex < 0 || objIndex >= LightInfos.Length)
        {
            return;
        }
        Renderer objRenderer = GetComponent<Renderer>();
        objRenderer.lightmapIndex = LightInfos[objIndex].LightmapIndex;
        objRenderer.lightmapScaleOffset = LightInfos[objIndex].LightmapScaleOffset;
    }
}
