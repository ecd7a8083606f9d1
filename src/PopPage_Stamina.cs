/*
 * Runs a stamina popup for one tank, and each property setter pushes its value into a UIBinding
 * property that the view binds to. OnCreate caches the stamina profile, the configured maximum and
 * the title. OnBringIn picks the tank and calls Refresh, then repeats it once per second while
 * stamina is below the maximum. Refresh reads the current points, fills in progress, label,
 * countdown and recovery cost, and compares with the previous tick to start the full animation.
 * OnTapRecover pays for a refill after confirmation and tweens the bar to full, and OnDismiss
 * stops the timer and finishes any running tween.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class PopPage_Stamina : AbstractPage
{
  private readonly UIBinding.Property<string> _privateTitleProperty;

  private readonly UIBinding.BoolProperty _privateIsFullProperty;

  private readonly UIBinding.FloatProperty _privateProgressProperty;

  private readonly UIBinding.FloatProperty _privateNextProgressProperty;

  private readonly UIBinding.Property<string> _privateProgressLabelProperty;

  private readonly UIBinding.Property<string> _privateCostIconProperty;

  private readonly UIBinding.IntProperty _privateCostValueProperty;

  private readonly UIBinding.Property<string> _privateLeftTimeProperty;

  private readonly UIBinding.BoolProperty _privateMoneyEnoughProperty;

  private readonly UIBinding.BoolProperty _privateStaminaTweenOnProperty;

  private readonly UIBinding.BoolProperty _privateFullTweenOnProperty;

  private readonly UIBinding.Property<string> _privateTankNameProperty;

  private int tankId;

  private ITankStaminaProfile pro;

  private Cost cost;

  /// <summary>
  /// Point count read by the previous Refresh, compared with the new reading to catch the moment
  /// stamina becomes full.
  /// </summary>
  private int curStamina;

  private int maxStamina;

  public PopPage_Stamina()
  {
    _privateTitleProperty = new UIBinding.Property<string>();
    _privateIsFullProperty = new UIBinding.BoolProperty();
    _privateProgressProperty = new UIBinding.FloatProperty();
    _privateNextProgressProperty = new UIBinding.FloatProperty();
    _privateProgressLabelProperty = new UIBinding.Property<string>();
    _privateCostIconProperty = new UIBinding.Property<string>();
    _privateCostValueProperty = new UIBinding.IntProperty();
    _privateLeftTimeProperty = new UIBinding.Property<string>();
    _privateMoneyEnoughProperty = new UIBinding.BoolProperty();
    _privateStaminaTweenOnProperty = new UIBinding.BoolProperty();
    _privateFullTweenOnProperty = new UIBinding.BoolProperty();
    _privateTankNameProperty = new UIBinding.Property<string>();
  }

  public string Title
  {
    get
    {
      return _privateTitleProperty.GetValue();
    }
    set
    {
      _privateTitleProperty.SetValue(value);
    }
  }

  public bool IsFull
  {
    get
    {
      return _privateIsFullProperty.GetValue();
    }
    set
    {
      _privateIsFullProperty.SetValue(value);
    }
  }

  public float Progress
  {
    get
    {
      return _privateProgressProperty.GetValue();
    }
    set
    {
      _privateProgressProperty.SetValue(value);
    }
  }

  public float NextProgress
  {
    get
    {
      return _privateNextProgressProperty.GetValue();
    }
    set
    {
      _privateNextProgressProperty.SetValue(value);
    }
  }

  public string ProgressLabel
  {
    get
    {
      return _privateProgressLabelProperty.GetValue();
    }
    set
    {
      _privateProgressLabelProperty.SetValue(value);
    }
  }

  public string CostIcon
  {
    get
    {
      return _privateCostIconProperty.GetValue();
    }
    set
    {
      _privateCostIconProperty.SetValue(value);
    }
  }

  public int CostValue
  {
    get
    {
      return _privateCostValueProperty.GetValue();
    }
    set
    {
      _privateCostValueProperty.SetValue(value);
    }
  }

  public string LeftTime
  {
    get
    {
      return _privateLeftTimeProperty.GetValue();
    }
    set
    {
      _privateLeftTimeProperty.SetValue(value);
    }
  }

  public bool MoneyEnough
  {
    get
    {
      return _privateMoneyEnoughProperty.GetValue();
    }
    set
    {
      _privateMoneyEnoughProperty.SetValue(value);
    }
  }

  public bool StaminaTweenOn
  {
    get
    {
      return _privateStaminaTweenOnProperty.GetValue();
    }
    set
    {
      _privateStaminaTweenOnProperty.SetValue(value);
    }
  }

  public bool FullTweenOn
  {
    get
    {
      return _privateFullTweenOnProperty.GetValue();
    }
    set
    {
      _privateFullTweenOnProperty.SetValue(value);
    }
  }

  public string TankName
  {
    get
    {
      return _privateTankNameProperty.GetValue();
    }
    set
    {
      _privateTankNameProperty.SetValue(value);
    }
  }

  private void Refresh()
  {
    TankName = LocalizeUtils.GetTankName(tankId);
    float refreshTime = 0f;
    // refreshTime is filled in by the profile and formatted into the refill countdown below.
    int curPoint = pro.GetStaminaPoint(tankId, out refreshTime);
    IsFull = curPoint >= maxStamina;
    // Fraction of the bar that is filled, so 7 of 10 points gives 0.7.
    Progress = (float)curPoint / (float)maxStamina;
    ProgressLabel = string.Format("{0}/{1}", curPoint, maxStamina);
    LeftTime = LanguageManager.GetValue("Refillsin", TimeFormatter.FormatTime(refreshTime, TimeFormatter.TimeUnitType.t1));
    float time = pro.TimeToRecorver(tankId);
    cost = pro.CalcRecorverPrice(time);
    CostIcon = UIDataUtils.GetCurrencySprite(cost.CostType);
    CostValue = cost.Value;
    MoneyEnough = ProfileMgr.PlayerWallet.IsMoneyEnough(cost);
    // Preview of the next point, clamped so a full bar stays at the maximum: 7 of 10 gives next 8
    // and NextProgress 0.8, while 10 of 10 stays at 10 and 1.0.
    int next = Mathf.Clamp(curPoint + 1, 0, maxStamina);
    NextProgress = (float)next / (float)maxStamina;
    if (curPoint < maxStamina && curPoint >= 0)
    {
      StaminaTweenOn = true;
    }
    else
    {
      StaminaTweenOn = false;
    }
    // True only when the previous tick was one point short and this tick is full, so the full
    // animation plays on that change and not on every tick at the maximum.
    if (curStamina == maxStamina - 1 && curPoint == maxStamina)
    {
      FullTweenOn = true;
    }
    else
    {
      FullTweenOn = false;
    }
    // Store this reading so the next tick can compare against it.
    curStamina = curPoint;
  }

  public override void OnCreate()
  {
    pro = ProfileMgr.TankStaminaProfile;
    maxStamina = CfgDataCollection.GetMiscCfgData(true).MaxStaminaPoint;
    Title = LanguageManager.GetValue("Stamina");
  }

  public override void OnBringIn()
  {
    // Uses the "tankId" parameter when the caller passed one and otherwise the player's active
    // tank, and the stored value must be a boxed int for the cast to succeed.
    tankId = ((Param.ContainsKey("tankId")) ? ((int)Param["tankId"]) : ProfileMgr.LocalUserProfile.ActiveTank);
    Refresh();
    // The timer starts only when the first reading is below the maximum, so a page opened at full
    // shows a static bar. InvokeRepeating finds Refresh by its string name, so renaming the method
    // stops the updates.
    if (curStamina < maxStamina)
    {
      InvokeRepeating("Refresh", 0f, 1f);
    }
  }

  public override void OnDismiss()
  {
    // Stops the Refresh timer first so it cannot overwrite values after the page goes away.
    CancelInvoke();
    // A running refill tween is completed with callbacks, so its particle effect and FullTweenOn
    // still fire before the page is dismissed.
    if (DOTween.IsTweening("Stamina", true))
    {
      DOTween.Complete("Stamina", true);
    }
    base.OnDismiss();
  }

  public void OnTapRecover()
  {
    if (!IsFull)
    {
      if (MoneyEnough)
      {
        DialogPage.Show(LanguageManager.GetValue("ConsumeConfirm"), LanguageManager.GetValue("ConsumeMessage", CostValue, LocalizeUtils.GetTankName(tankId)), LanguageManager.GetValue("Cancel"), null, LanguageManager.GetValue("Ok"), delegate
        {
          // Stopping the timer keeps Refresh from writing the old point count over the animated
          // bar.
          CancelInvoke();
          pro.RecoverStamina(tankId);
          curStamina = maxStamina;
          StaminaTweenOn = false;
          IsFull = true;
          GameAnalysis.Consume(tankId.ToString(), GameAnalysis.ConsumeType.付费加满燃油, cost);
          // Animates Progress to 1 at a linear rate of three seconds per full bar, so from 0.7 the
          // tween takes 0.9 seconds. Auto-kill is off, so the tween stays reachable by the id
          // "Stamina" used in OnDismiss.
          DOTween.To(() => Progress, delegate(float pNewValue)
          {
            Progress = pNewValue;
          }, 1f, ((1f - Progress) * 3f)).SetEase(Ease.Linear).OnUpdate(delegate
          {
            // The label and preview follow the animated fraction: at Progress 0.85 with a maximum
            // of 10 the label reads "8/10" and NextProgress becomes 0.9.
            ProgressLabel = string.Format("{0}/{1}", Mathf.FloorToInt(Progress * maxStamina), maxStamina);
            int next = Mathf.Clamp(Mathf.FloorToInt(Progress * maxStamina) + 1, 0, maxStamina);
            NextProgress = (float)next / (float)maxStamina;
          }).OnComplete(delegate
          {
            UIParticleSystem.PlayByID("Stamina");
            FullTweenOn = true;
          }).SetId("Stamina")
            .SetTarget(base.gameObject)
            .SetAutoKill(false);
        }, true, null);
      }
      else
      {
        // Not enough currency, so show the shortage warning for the cost type and close the popup.
        PageHepler.WarnLackRes(cost.CostType, string.Empty, null);
        Hide();
      }
    }
    else
    {
      // The bar is already full and there is nothing to buy, so the tap just closes the popup.
      Hide();
    }
  }

  public void OnTapClose()
  {
    Hide();
  }
}
