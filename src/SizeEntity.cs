/*
 * Resizes this RectTransform to the Vector2 held under key and sets its Image to Sliced so it
 * stretches by its borders.
 */
using UnityEngine.UI;
using UnityEngine;

public class SizeEntity : Entity
{

    [InspectorReadOnly]
    public Image _image;

    public override  void OnCreate( )
    {
        base.OnCreate();
        _image = GetComponent<Image>();
    }
    public override void Execute(CommandStream stream)
    {
        if (stream != null && stream[key] != null)
        {
            // No Image is required on this object, so a failed lookup logs an error and skips the
            // resize.
            if (_image == null)
            {
                _image = GetComponent<Image>();
                if (_image == null)
                {
                    Debug.LogError("Image组件无法寻找到");
                    return;
                }
            }
                
                // The stream value must be a Vector2, or the cast throws.
                _image.type = Image.Type.Sliced;
                (transform as RectTransform).sizeDelta =((Vector2)stream[key]);
        }
    }
}
