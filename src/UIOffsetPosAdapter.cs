/*
 * Shifts this UI element's anchored position once at start by an offset chosen from the screen's
 * width-to-height ratio.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIOffsetPosAdapter : MonoBehaviour {
    [Header("宽高比区间")]
    public List<float> splitAspects = new List<float>();

    [Header("偏移区间")]
    public List<Vector2> offsets = new List<Vector2>();
    private void Start() {
        var rect = transform.GetComponent<RectTransform>();
        var offset = GetOffset();
        var pos = rect.anchoredPosition;
        rect.anchoredPosition = pos + offset;
    }

    Vector2 GetOffset() {
        // offsets needs one more entry than splitAspects, or nothing moves. With thresholds 1.5
        // and 2.0, a 1920 by 1080 screen (ratio about 1.78) gets offsets[1].
        if (splitAspects.Count == 0 || splitAspects.Count != offsets.Count - 1) {
            return Vector2.zero;
        }
        var size = splitAspects.Count;
        var aspect = (float) Screen.width / Screen.height;
        for (int i = 0; i < size; i++) {
            if (aspect < splitAspects[i]) {
                return offsets[i];
            }
        }

        return offsets[size];
    }
}
