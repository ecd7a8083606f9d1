/*
 * Boolean binding that swaps a material onto child graphics. On true it waits for the end of the
 * frame and gives material to each active child MaskableGraphic that still uses the default UI
 * material, recording each one. On false it waits for the end of the frame, sets the recorded
 * graphics back to null, which restores the default, and forgets them.
 */
using UIBinding;
using UnityEngine;
using Waiting.UGUI.Collections;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class MaterialGroup : BooleanBinding
{
    public Material material;
    /// <summary>
    /// Graphics this component changed. Only these are reverted by Disable.
    /// </summary>
    List<MaskableGraphic> images = new List<MaskableGraphic>();
    protected override void ApplyNewValue(bool newValue)
    {
        SetGrayscale(newValue);
    }
    public void SetGrayscale(bool Use = true)
    {
        if (Use)
            StartCoroutine(Enable());
        else
            StartCoroutine(Disable());
    }
    IEnumerator Enable()
    {
        yield return Yielders.EndOfFrame;

        if (material == null)
            yield break;
        // get all enabled images
        List<MaskableGraphic> components = ListPool<MaskableGraphic>.Get();

        this.GetComponentsInChildren(false, components);

        if (components.Count == 0)
            yield break;


        for (int i = 0; i < components.Count; i++)
        {
            // Graphics with a custom material are left alone, so they are neither overwritten now
            // nor reset later.
            if (components[i].material != Graphic.defaultGraphicMaterial)
                continue;


            components[i].material = material;
            images.Add(components[i]);
        }

        ListPool<MaskableGraphic>.Recycle(components);
    }

    IEnumerator Disable()
    {
        yield return Yielders.EndOfFrame;
        if (images.Count == 0)
            yield break;

        // The loop walks backwards because each entry is removed while iterating.
        for (int i = images.Count - 1; i >= 0; i--)
        {
            // Destroyed graphics are not touched but are still dropped from the list.
            if (!images[i].IsDestroyed())
                images[i].material = null;
            images.Remove(images[i]);
        }
    }
}
