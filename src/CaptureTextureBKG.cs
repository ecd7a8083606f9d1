/*
 * Sizes a target RectTransform to Scale times the root RectTransform's sizeDelta; for example, a
 * 1000x800 root at 0.7 gives 700x560.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CaptureTextureBKG : MonoBehaviour {
    public RectTransform RectTransform;

    public float Scale = 0.7f;

	public void  SetSptiteSize()
    {
        if (RectTransform != null)
        {
            var root = transform.root;
            var rtRoot = root.GetComponent<RectTransform>();
            RectTransform.sizeDelta = rtRoot.sizeDelta * Scale; 
        }
    }
}
