/*
 * Fades, shrinks and places a UI arrow on a circle of the given radius, with angle 0 at the top.
 */
using UnityEngine;

public class EnemyArrow : MonoBehaviour
{
    public RectTransform RectTransform;
    public UnityEngine.UI.Image Image;

    public void UpdateState(float distance, float angle, float radius)
    {
        // Alpha reaches 0 at distance 250; scale is 2 at distance 0 and 1.4 at 100.
        Image.color = new Color(1, 1, 1, (100 - 0.4f * distance) / 100f);

        RectTransform.localScale = Vector3.one * (1 - 0.003f * distance) * 2;
        RectTransform.localEulerAngles = new Vector3(0, 0, 90 - angle);
        RectTransform.localPosition = new Vector2(Mathf.Sin(angle * Mathf.Deg2Rad), Mathf.Cos(angle * Mathf.Deg2Rad)) * radius;
    }
}
