/*
 * Holds the bindable state of the seven-day sign-in page: the reward item collection, the mode
 * flag, the tips text and the properties of the single reward bubble. Each public property reads
 * and writes a UIBinding field through GetValue and SetValue, so the page assigns plain values and
 * whatever is bound sees the change. The page fills the list and sets the flags. Its DOTween
 * tweens write BubblePosition and BubbleAlpha through these setters on every tween update.
 */
using DG.Tweening;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.Rendering;

/// <summary>
/// 七日登陆界面
/// </summary>
public class PopPage_SevenDaySignInModel : AbstractMode
{
    #region UI绑定属性

    /// <summary>
    /// Exposed read-only through SignInItemList. The page adds items to this one instance rather
    /// than replacing it, so bindings keep pointing at the same collection.
    /// </summary>
    private readonly UIBinding.Collection<SignInItem> _privateSignInItemList = new UIBinding.Collection<SignInItem>();

    /// <summary>
    /// Decides which data source the page uses, both when building the list and in every refresh.
    /// </summary>
    private readonly UIBinding.BoolProperty _privateIsRegisterProperty = new UIBinding.BoolProperty();

    private readonly UIBinding.Property<string> _privateTipsProperty = new UIBinding.Property<string>();

    private readonly UIBinding.Vector3Property _privateBubblePositionProperty = new UIBinding.Vector3Property();

    private readonly UIBinding.Property<string> _privateBubbleIconProperty = new UIBinding.Property<string>();

    private readonly UIBinding.Property<string> _privateBubbleTextProperty = new UIBinding.Property<string>();

    private readonly UIBinding.BoolProperty _privateBubbleVisibleProperty = new UIBinding.BoolProperty();

    /// <summary>
    /// Rotation for the bubble icon, copied from the tapped item's IconEuler.
    /// </summary>
    private readonly UIBinding.Vector3Property _privateIconEulerProperty = new UIBinding.Vector3Property();

    /// <summary>
    /// Tweened from 1 to 0 to fade the bubble out; visibility is held separately in BubbleVisible.
    /// </summary>
    private readonly UIBinding.FloatProperty _privateBubbleAlphaProperty = new UIBinding.FloatProperty();
    public UIBinding.Collection<SignInItem> SignInItemList
    {
        get
        {
            return _privateSignInItemList;
        }
    }
    public bool IsRegister
    {
        get
        {
            return _privateIsRegisterProperty.GetValue();
        }
        set
        {
            _privateIsRegisterProperty.SetValue(value);
        }
    }
    public string Tips
    {
        get
        {
            return _privateTipsProperty.GetValue();
        }
        set
        {
            _privateTipsProperty.SetValue(value);
        }
    }
    public Vector3 BubblePosition
    {
        get
        {
            return _privateBubblePositionProperty.GetValue();
        }
        set
        {
            _privateBubblePositionProperty.SetValue(value);
        }
    }
    public string BubbleIcon
    {
        get
        {
            return _privateBubbleIconProperty.GetValue();
        }
        set
        {
            _privateBubbleIconProperty.SetValue(value);
        }
    }
    public string BubbleText
    {
        get
        {
            return _privateBubbleTextProperty.GetValue();
        }
        set
        {
            _privateBubbleTextProperty.SetValue(value);
        }
    }
    public bool BubbleVisible
    {
        get
        {
            return _privateBubbleVisibleProperty.GetValue();
        }
        set
        {
            _privateBubbleVisibleProperty.SetValue(value);
        }
    }
    public Vector3 IconEuler
    {
        get
        {
            return _privateIconEulerProperty.GetValue();
        }
        set
        {
            _privateIconEulerProperty.SetValue(value);
        }
    }
    public float BubbleAlpha
    {
        get
        {
            return _privateBubbleAlphaProperty.GetValue();
        }
        set
        {
            _privateBubbleAlphaProperty.SetValue(value);
        }
    }

    #endregion

    public PopPage_SevenDaySignInModel(AbstractPage basePage) : base(basePage)
    {
    }

    /// <summary>
    /// Closing adds nothing beyond the base behaviour.
    /// </summary>
    public override void OnTapClose()
    {
        base.OnTapClose();
    }
}
