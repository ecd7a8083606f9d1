/*
 * Chooses the CanvasScaler match mode from the screen aspect ratio against a 1920x1080 reference
 * and exposes the resulting canvas size. Screens up to 16:9 match width and wider ones match
 * height. Awake applies this, and ActiveWidth and ActiveHeight give the matching canvas extent.
 */
using UnityEngine;
using UnityEngine.UI;
using XLua;

/// <summary>
/// UI的匹配 有 2 个要求：
/// 1  ：在资源可以被全部显示
/// 2  ：充满屏幕
/// 让 Canvas Scaler 能够自动切换为使用 Canvas Matchs 能够正确显示
/// </summary> 
[DefaultExecutionOrder(int.MinValue)]
[ExecuteInEditMode]
[RequireComponent(typeof(CanvasScaler))]
public class CanvasScalerController : MonoBehaviour
{


    // 参考的宽高
    const float ReferenceWidth = 1920f;
    const float ReferenceHeight = 1080f;

    /// <summary>
    /// Example: a 2340x1080 screen (ratio 2.17) matches height, so ActiveHeight is 1080 and
    /// ActiveWidth is ceil(1080*2.1667)=2340. Each property calls the other only on the branch
    /// where the other returns a constant.
    /// </summary>
    static public float ActiveWidth {
        get {
            if (IsMatchWidth)
                return ReferenceWidth;
            else
                return Mathf.CeilToInt(ActiveHeight * ( ( float )Screen.width / ( float )Screen.height ));
        }
    }

    static public float ActiveHeight {
        get {
            if (IsMatchWidth)
                return Mathf.CeilToInt(ActiveWidth * ( ( float )Screen.height / ( float )Screen.width ));
            else
                return ReferenceHeight;
        }
    }

    static public bool IsMatchWidth {
        get {
            float currentScreenratio = ( float )Screen.width / ( float )Screen.height;
            float maxScreenRatio = 16f / 9f;
            if (currentScreenratio <= maxScreenRatio) {
                return true;
            }
            else {
                return false;
            }
        }
    }


    private void Awake() {
        SetScaler();
    }

    /// <summary>
    /// 自动切换 CanvasScaler
    /// </summary>
    private void SetScaler() {
        CanvasScaler scaler = GetComponent<CanvasScaler>();
        if (IsMatchWidth) {
            scaler.matchWidthOrHeight = 0;
        }
        else {
            scaler.matchWidthOrHeight = 1;
        }
    }

    [ContextMenu("设置 Scaler")]
    void SetCannvasScaler() {
        CanvasScaler scaler = GetComponent<CanvasScaler>();
        // Blends linearly instead: 4:3 gives 0, 16:9 gives 1 and 3:2 gives 0.375. Mathf.Lerp
        // clamps ratios outside that range.
        float current = ( float )Screen.width / ( float )Screen.height;
        //匹配宽高比[ 1.3333 ,1.777]
        scaler.matchWidthOrHeight = Mathf.Lerp(0, 1, ( current - 4f / 3f ) / ( 16f / 9f - 4f / 3f ));
    }

}
