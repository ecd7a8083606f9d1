/*
 * Caches the screen size, the root canvas size and the scale between them, refreshing about once a
 * second. It converts positions between screen, UI and viewport space.
 */
using UnityEngine;

[DefaultExecutionOrder(int.MaxValue)]
public class ScreenHelper : MonoSingleton<ScreenHelper> {
    public Vector2 UISize;

    public Vector2 ScreenSize;

    public TouchJoyStick TouchJoyStick;

    private const float UpdateInterval = 1.0f;
    private float _lastUpdateTime;

    public float ScreenToUIScale {
        get; private set;
    }

    public float UIToScreenScale {
        get; private set;
    }

    protected override void Construct() {
        ScreenSize.x = Screen.width;
        ScreenSize.y = Screen.height;

        var rect = transform.root.GetComponent<RectTransform>();
        UISize = rect.sizeDelta;

        // The scale uses height only. For example, a UI height of 720 on a 1080-pixel screen gives
        // 0.6667, and 1.5 the other way.
        ScreenToUIScale = UISize.y / ScreenSize.y;
        UIToScreenScale = 1.0f / ScreenToUIScale;
    }

    protected override void Release() {
    }

    private void Update() {
        if (Time.time - _lastUpdateTime > UpdateInterval) {
            _lastUpdateTime = Time.time;
            Construct();
        }
    }

    /// <summary>
    /// 判断是否在摇杆区域内
    /// </summary>
    public bool IsInJoystickRect(Vector2 screenPosition) {
        if (TouchJoyStick.gameObject.activeInHierarchy && this.TouchJoyStick.RestrictRect.Contains(screenPosition)) {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 屏幕坐标转换为UI坐标
    /// </summary>
    public Vector2 ScreenToUISpace(Vector2 position) {
        // The UI space is centred on the screen middle. With UISize 1280x720, a scale of 0.6667
        // and screen point (960, 540), the result is (640, 360) minus (640, 360), which is (0, 0).
        return position * ScreenToUIScale - UISize / 2.0f;
    }

    /// <summary>
    /// UI坐标转换为屏幕坐标
    /// </summary>
    public Vector2 UIToScreenSpace(Vector2 position) {
        return position / ScreenToUIScale + ScreenSize / 2.0f;
    }

    public Vector2 ViewToUISpace(Vector2 position) {
        return Vector2.Scale(position, UISize) - UISize / 2.0f;
    }
}
