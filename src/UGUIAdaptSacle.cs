/*
 * Polling numeric binding that reads and writes UIRectScale on the AutoAdaptImage of the same
 * GameObject, which RequireComponent adds if missing.
 */
using UnityEngine;

[RequireComponent(typeof(AutoAdaptImage))]
public class UGUIAdaptSacle : UIBinding.PollingNumericBinding
{
    AutoAdaptImage autoAdaptImage;
    protected override void Bind()
    {
       
        autoAdaptImage = this.GetComponent<AutoAdaptImage>();
        base.Bind();
    }
    protected override double GetValue()
    {
        return autoAdaptImage.UIRectScale;
    }
    protected override void ApplyNewPollingValue(double val)
    {
       // The polled double is narrowed to float.
       autoAdaptImage.UIRectScale =(float)val;

    }
}
