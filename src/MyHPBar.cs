using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The player's own HP bar: fill, "current/total" text and stars.
/// </summary>
public class MyHPBar : MonoBehaviour
{
    public Image ProgressImage;
    public Text ProgressText;
    public HpStarGroup StarGroup;

    /// <summary>
    /// HP is shown rounded up to whole points, as on the tanks' bars.
    /// </summary>
    public void SetHP(float totalHP, float currentHP, int star)
    {
        totalHP = Mathf.CeilToInt(totalHP);
        currentHP = Mathf.CeilToInt(currentHP);
        ProgressImage.fillAmount = currentHP / totalHP;
        ProgressText.text = string.Format("{0:F0}/{1:F0}", currentHP < 0 ? 0 : currentHP, totalHP);
        StarGroup.SetStar(star);
    }
}
