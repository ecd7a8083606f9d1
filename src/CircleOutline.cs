/*
 * Draws a multi-ring outline behind a UI graphic. It repeats the original triangle stream once for
 * every sample point on several concentric rings, and offsets each copy by part of effectDistance
 * before tinting it with effectColor through Shadow.ApplyShadow. Ring k has firstSample + (k − 1)
 * × sampleIncrement samples.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Waiting.UGUI.Collections;

public class CircleOutline : Shadow
{
    /// <summary>
    /// Values set in the Inspector go straight into these fields. Only the property setters clamp
    /// them (at least 1, 2 and 1) and request a mesh rebuild.
    /// </summary>
    [SerializeField] private int m_circleCount = 2;
    [SerializeField] private int m_firstSample = 4;
    [SerializeField] private int m_sampleIncrement = 2;

    public int circleCount
    {
        get { return m_circleCount; }
        set
        {
            m_circleCount = Mathf.Max(value, 1);
            if (graphic != null)
                graphic.SetVerticesDirty();
        }
    }
    public int firstSample
    {
        get { return m_firstSample; }
        set
        {
            m_firstSample = Mathf.Max(value, 2);
            if (graphic != null)
                graphic.SetVerticesDirty();
        }
    }
    public int sampleIncrement
    {
        get { return m_sampleIncrement; }
        set
        {
            m_sampleIncrement = Mathf.Max(value, 1);
            if (graphic != null)
                graphic.SetVerticesDirty();
        }
    }

    public override void ModifyMesh(VertexHelper vh)
    {
        if (!IsActive())
            return;

        List<UIVertex> verts = ListPool<UIVertex>.Get();
        vh.GetUIVertexStream(verts);

        // Total samples over all rings, summed as an arithmetic series. With the defaults there
        // are 2 rings of 4 and 6 samples: (8 + 2) × 2 / 2 = 10, so the list needs room for N × 11
        // vertices.
        int vertexCount = (m_firstSample * 2 + m_sampleIncrement * (m_circleCount - 1)) * m_circleCount / 2;
        var neededCpacity = verts.Count * (vertexCount + 1);

        if (verts.Capacity < neededCpacity)
            verts.Capacity = neededCpacity;

        var start = 0;
        var end = verts.Count;

        var sampleCount = m_firstSample;

        // Ring k sits at k / circleCount of the effect distance, so the outermost ring lands at
        // the full distance.
        var xOffset = effectDistance.x / circleCount;
        var yOffset = effectDistance.y / circleCount;

        for (int circleIndex = 1; circleIndex <= m_circleCount; circleIndex++)
        {
            var x = xOffset * circleIndex;
            var y = yOffset * circleIndex;
            float radian = Mathf.PI * 2 / sampleCount;
            // Odd rings start half a step further round, so their samples fall between those of
            // the even rings.
            float radianOffset = (circleIndex % 2) * radian / 2;
            for (int i = 0; i < sampleCount; i++)
            {
                // ApplyShadow shifts and tints the block [start, newStart) and appends an
                // unshifted copy of it. That copy becomes the next block, so the original glyphs
                // always end up last and draw on top.
                var newStart = start + end;
                // Each sample point lies on an ellipse with radii x and y.
                ApplyShadow(verts, effectColor, start, newStart, x * Mathf.Cos(radianOffset), y * Mathf.Sin(radianOffset));
                start = newStart;
                radianOffset += radian;
            }
            sampleCount += m_sampleIncrement;
        }

        vh.Clear();
        vh.AddUIVertexTriangleStream(verts);
        ListPool<UIVertex>.Recycle(verts);
    }
}
