/*
 * Shows a sprite chosen by name from the stream value under key, and loads it through
 * Loader.SpriteLoader.
 */
using UnityEngine.UI;
using UnityEngine;

[RequireComponent(typeof(Image))]
public class ImageEntity : Entity
{
    [InspectorReadOnly]
    public Image _image;
    public override void OnCreate()
    {
        base.OnCreate();
        _image = GetComponent<Image>();
    }
    private string sprite = string.Empty;
    public override void Execute(CommandStream stream)
    {
        if (stream != null && stream[key] != null)
        {
            if (_image == null)
            {
                _image = GetComponent<Image>();
                if (_image == null)
                {
                    Debug.LogError("Image组件无法寻找到");
                    return;
                }
            }
                
                // The last sprite name is cached, so sending "X" twice loads it only once.
                if (sprite != stream[key].ToString())
                {
                    sprite = stream[key].ToString();
                    _image.sprite = Loader.SpriteLoader(sprite);
                }
        }
    }
}
