using UnityEngine;
using UIBinding;
using UnityEngine.UI;
using Data;
using DG.Tweening;


/// <summary>
/// Component with empty Start and Update; it has no behaviour.
/// </summary>
public class PopPage_ChestBubble : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
