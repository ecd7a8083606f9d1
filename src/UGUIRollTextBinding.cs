/*
 * Shows a bound text value followed by a DOTween-animated dot suffix; each new value replaces the
 * running tween, whose update callback rewrites Label.text.
 */
using System.Text;
using DG.Tweening;
using UnityEngine;
using UIBinding;

public class UGUIRollTextBinding : UGUITextBinding
{
    public LoopType loopType;
    public AnimationCurve animationCurve;
    public string dotStr = ".";
    public int dotAmount = 3;
    public float duration = 3;
    private string curValue = string.Empty;
    private Tween rollTween;
    /// <summary>
    /// Appends a run of dotAmount localized dots that a string tween reveals from empty to full,
    /// for example "", ".", "..", "...". The run loops forever with loopType.
    /// </summary>
    protected override void ApplyNewValue(string newValue)
    {
        if (Label != null)
        {
           
            string str = LanguageManager.GetValue(dotStr);
            StringBuilder sb_dot = new StringBuilder();
            for (int i = 0; i < dotAmount; i++)
            {
                sb_dot.Append(str);
            }
            // Killing the earlier tween keeps two loops from writing to the same label.
            if (rollTween != null)
            {
                rollTween.Kill();
            }
            // The getter resets curValue to empty whenever the tween reads its start value.
            rollTween = DOTween.To(() => curValue = string.Empty, str1 => curValue = str1, sb_dot.ToString(), duration).SetLoops(-1, loopType).SetEase(animationCurve).SetAutoKill(false).OnUpdate(() =>
             {
                 // Unity's overloaded equality treats a destroyed component as null, so the tween
                 // stops itself instead of touching a destroyed label.
                 if (this == null)
                 {
                     rollTween.Kill();
                     return;
                 }
                 Label.text = newValue + curValue;
             });
        }
    }
}
