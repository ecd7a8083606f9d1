/*
 * On Awake, turns this object into a large centered Image, 5000x5000 by default, with write-only
 * setters for its alpha and raycast blocking.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(RectTransform))]
public class UIMask : MonoBehaviour
{
    private Image img;
    public Sprite sprite;

    public Vector2 size = new Vector2(5000, 5000);

    void Awake()
    {
        Init();
    }

    private void Init()
    {
        RectTransform rt = transform as RectTransform;
        Vector2 p = Vector2.one * 0.5f;
        rt.pivot = p;
        rt.anchorMin = rt.anchorMax = p;
        rt.anchoredPosition = Vector2.zero;
        rt.sizeDelta = this.size;

        img = GetComponent<Image>();
        if (img == null)
        {
            img = this.gameObject.AddComponent<Image>();
        }
        img.sprite = sprite;
    }

    public float Alpha
    {
        set
        {
            // Before Awake has found or added the Image, setting Alpha or Interactive does
            // nothing. Only the alpha channel changes.
            if (img != null)
            {
                Color c = img.color;
                img.color = new Color(c.r, c.g, c.b, value);
            }
        }
    }

    public bool Interactive
    {
        set
        {
            if (img != null)
            {
                img.raycastTarget = value;
            }
        }
    }
}
