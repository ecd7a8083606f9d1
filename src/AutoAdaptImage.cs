/*
 * UI Image that sizes its rect to its sprite's rect times a scale.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Image whose rect takes its sprite's size times UIRectScale.
/// </summary>
public class AutoAdaptImage : Image
{
    [SerializeField]
    private float _uiRectScale = 1f;

    public float UIRectScale
    {
        get { return _uiRectScale; }
        set
        {
            _uiRectScale = value;
            // Setting the scale resizes the rect at once.
            SetNativeSize();
        }
    }

    public override void SetNativeSize()
    {
        base.SetNativeSize();
        if (sprite != null)
        {
            // A 100x40 sprite with scale 1.5 gives 150x60. With no sprite, the size set by the
            // base call stays.
            rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height) * _uiRectScale;
        }
    }
}
