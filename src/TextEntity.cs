/*
 * Writes the stream value under key into the attached Text.
 */
using UnityEngine.UI;
using UnityEngine;


[RequireComponent(typeof(Text))]
public class TextEntity  : Entity
{
    [InspectorReadOnly]
    public Text _text;
    public override void OnCreate()
    {
        base.OnCreate();
        _text = GetComponent<Text>();
    }
    public override void Execute(CommandStream stream)
    {
        if (stream != null && stream[key] != null)
        {
            if (_text == null)
            {
                _text = GetComponent<Text>();
                if (_text == null)
                {
                    Debug.LogError("Text组件无法寻找到");
                    return;
                }
            }
                
                // ToString lets any value type be shown, such as numbers or enums.
                _text.text = stream[key].ToString();
        }
    }
}
