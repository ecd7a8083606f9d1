/*
 * Crops a texture to the bounding box of its pixels with nonzero alpha. Returns the input itself
 * when nothing can be trimmed, a new texture for the cropped box, or null when every pixel is
 * fully transparent.
 */
using UnityEngine;

public static class TextureTools
{
    public static Texture2D TrimAlpha(Texture2D oldTex)
    {
        var pixels = oldTex.GetPixels32();
        // The bounds start inverted (min x at width, max x at 0, min y at height, max y at 0), so
        // the first pixel with alpha sets all four.
        var num = oldTex.width;
        var num2 = 0;
        var num3 = oldTex.height;
        var num4 = 0;
        var width = oldTex.width;
        var height = oldTex.height;
        for (int i = 0, num5 = height; i < num5; i++)
        {
            for (int j = 0, num6 = width; j < num6; j++)
            {
                // GetPixels32 is row by row from the bottom, so pixel (j, i) is at i * width + j.
                var color = pixels[i*num6 + j];
                if (color.a != 0)
                {
                    if (i < num3)
                    {
                        num3 = i;
                    }
                    if (i > num4)
                    {
                        num4 = i;
                    }
                    if (j < num)
                    {
                        num = j;
                    }
                    if (j > num2)
                    {
                        num2 = j;
                    }
                }
            }
        }
        // Opaque pixels in columns 2–5 and rows 1–3 give a 4 by 3 box.
        var num7 = num2 - num + 1;
        var num8 = num4 - num3 + 1;
        // With no opaque pixel, max x stays 0 and min x stays width, so the width comes out as 1 -
        // width and null is returned.
        if (num7 > 0 && num8 > 0)
        {
            if (num7 == width && num8 == height)
            {
                return oldTex;
            }
            var array2 = new Color32[num7*num8];
            for (var k = 0; k < num8; k++)
            {
                for (var l = 0; l < num7; l++)
                {
                    var num9 = k*num7 + l;
                    // The source index is offset by the box's lowest row and leftmost column.
                    var num10 = (num3 + k)*width + (num + l);
                    array2[num9] = pixels[num10];
                }
            }
            var texture2D = new Texture2D(num7, num8);
            texture2D.SetPixels32(array2);
            texture2D.Apply();
            return texture2D;
        }
        return null;
    }
}
