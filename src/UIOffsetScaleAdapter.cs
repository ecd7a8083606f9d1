/*
 * Multiplies this object's local scale once at start by a factor picked from the screen's
 * width-to-height ratio, with the first threshold above the ratio choosing the entry.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIOffsetScaleAdapter : MonoBehaviour {
    [Header("宽高比区间")]
    public List<float> splitAspects = new List<float>();

    [Header("缩放比区间")]
    public List<float> scales = new List<float>();

    private void Start() {
        float scale = GetScale();
        transform.localScale *= scale;
    }

    float GetScale() {
        // Mismatched list sizes leave the scale unchanged by returning 1.
        if (splitAspects.Count == 0 || splitAspects.Count != scales.Count - 1) {
            return 1;
        }
        var size = splitAspects.Count;
        var aspect = (float) Screen.width / Screen.height;
        for (int i = 0; i < size; i++) {
            if (aspect < splitAspects[i]) {
                return scales[i];
            }
        }

        return scales[size];
    }
}
