/// <summary>
/// Binds one team gift to the UI and decides what the current user sees for it. SetUp copies the
/// gift's id, quantity, remaining count and tycoon details into bound properties. It also works out
/// whether the receive button, the "gift over" marker or the received marker should show, then
/// calls UpdatePerSec once. UpdatePerSec reads the _gift and vipEndTime fields that SetUp fills. On
/// each call it rebuilds the countdown text from the server clock, clears IsVip once the tycoon's
/// VIP end time has passed, and hides the item after the gift's 24-hour window runs out.
/// </summary>
public class GiftModel : UIBinding.ItemContext
{
    private readonly UIBinding.IntProperty _privateQuantityProperty = new UIBinding.IntProperty();
    private readonly UIBinding.IntProperty _privateGiftCountProperty = new UIBinding.IntProperty();
    private readonly UIBinding.BoolProperty _privateYouAreTycoonProperty = new UIBinding.BoolProperty();
    private readonly UIBinding.Property<string> _privateTycoonNameProperty = new UIBinding.Property<string>();
    private readonly UIBinding.BoolProperty _privateIsVipProperty = new UIBinding.BoolProperty();
    private readonly UIBinding.BoolProperty _privateYouReceivedVisibleProperty = new UIBinding.BoolProperty();
    private readonly UIBinding.BoolProperty _privateReceiveButtonVisibleProperty = new UIBinding.BoolProperty();
    private readonly UIBinding.BoolProperty _privateGiftOverVisibleProperty = new UIBinding.BoolProperty();
    private readonly UIBinding.IntProperty _privateLeftCountProperty = new UIBinding.IntProperty();
    private readonly UIBinding.Property<string> _privateLeftTimeProperty = new UIBinding.Property<string>();
    private readonly UIBinding.BoolProperty _privateVisibleProperty = new UIBinding.BoolProperty();
    /// <summary>
    /// Gift id copied in SetUp; OnTapReceive sends it as the request payload.
    /// </summary>
    private int id;
    private TeamProfile.TeamGift _gift;
    /// <summary>
    /// Tycoon's VIP end timestamp, compared against the server timestamp in UpdatePerSec. It is
    /// only written when the gift is VIP and the tycoon is found among team members, otherwise it
    /// keeps its earlier value.
    /// </summary>
    private long vipEndTime;

    public int Quantity
    {
      get
      {
        return this._privateQuantityProperty.GetValue();
      }
      set
      {
        this._privateQuantityProperty.SetValue(value);
      }
    }

    public int GiftCount
    {
      get
      {
        return this._privateGiftCountProperty.GetValue();
      }
      set
      {
        this._privateGiftCountProperty.SetValue(value);
      }
    }

    public bool YouAreTycoon
    {
      get
      {
        return this._privateYouAreTycoonProperty.GetValue();
      }
      set
      {
        this._privateYouAreTycoonProperty.SetValue(value);
      }
    }

    public string TycoonName
    {
      get
      {
        return this._privateTycoonNameProperty.GetValue();
      }
      set
      {
        this._privateTycoonNameProperty.SetValue(value);
      }
    }

    public bool IsVip
    {
      get
      {
        return this._privateIsVipProperty.GetValue();
      }
      set
      {
        this._privateIsVipProperty.SetValue(value);
      }
    }

    public bool YouReceivedVisible
    {
      get
      {
        return this._privateYouReceivedVisibleProperty.GetValue();
      }
      set
      {
        this._privateYouReceivedVisibleProperty.SetValue(value);
      }
    }

    public bool ReceiveButtonVisible
    {
      get
      {
        return this._privateReceiveButtonVisibleProperty.GetValue();
      }
      set
      {
        this._privateReceiveButtonVisibleProperty.SetValue(value);
      }
    }

    public bool GiftOverVisible
    {
      get
      {
        return this._privateGiftOverVisibleProperty.GetValue();
      }
      set
      {
        this._privateGiftOverVisibleProperty.SetValue(value);
      }
    }

    public int LeftCount
    {
      get
      {
        return this._privateLeftCountProperty.GetValue();
      }
      set
      {
        this._privateLeftCountProperty.SetValue(value);
      }
    }

    public string LeftTime
    {
      get
      {
        return this._privateLeftTimeProperty.GetValue();
      }
      set
      {
        this._privateLeftTimeProperty.SetValue(value);
      }
    }

    public void OnTapReceive()
    {
      // Only sends the request; the bound properties are not changed here and update when SetUp is
      // called again with new gift data.
      MonoSingleton<Server>.Inst.HandRequest("ReceiveTeamGift", (object) this.id);
    }

    public void ClickMore()
    {
      PageMgr.ShowPopPage("PopPage_TeamGift");
    }

    public bool Visible
    {
      get
      {
        return this._privateVisibleProperty.GetValue();
      }
      set
      {
        this._privateVisibleProperty.SetValue(value);
      }
    }

    public void SetUp(TeamProfile.TeamGift gift)
    {
      this._gift = gift;
      this.id = gift.id;
      this.Quantity = gift.Quantity;
      this.LeftCount = gift.LeftCount;
      // Both flags compare the gift's tycoon id and receiver list against the current user's id.
      this.YouAreTycoon = gift.TycoonId == UserProfile.Inst.id;
      this.YouReceivedVisible = gift.ReceiveInfo.Contains(UserProfile.Inst.id);
      // These two conditions are exact complements, so exactly one block runs. The tycoon, or a
      // user who already received, sees neither the button nor the "over" marker.
      if (this.YouReceivedVisible || this.YouAreTycoon)
      {
        this.ReceiveButtonVisible = false;
        this.GiftOverVisible = false;
      }
      if (!this.YouReceivedVisible && !this.YouAreTycoon)
      {
        // Other users see the button while LeftCount > 0 and the "over" marker at exactly 0; a
        // negative count would show neither.
        this.ReceiveButtonVisible = gift.LeftCount > 0;
        this.GiftOverVisible = gift.LeftCount == 0;
      }
      // For the tycoon, TycoonName and IsVip are not set and keep whatever values they held
      // before.
      if (!this.YouAreTycoon)
      {
        this.TycoonName = gift.TycoonAilas;
        this.IsVip = gift.IsVip;
      }
      if (gift.IsVip)
      {
        TeamProfile.TeamMember teamMember = ProfileMgr.TeamProfile.GeTeamMember(gift.TycoonId);
        // If the tycoon is no longer a team member, vipEndTime is left unchanged.
        if (teamMember != null)
          this.vipEndTime = teamMember.Vip;
      }
      // Visible must be true before UpdatePerSec, because that method returns at once while
      // hidden. The immediate call fills LeftTime without waiting for the next tick.
      this.Visible = true;

      this.UpdatePerSec();
    }

    public void UpdatePerSec()
    {
      if (!this.Visible)
        return;
      // 86400 seconds is one day after the gift's Time. Example: Time = 1000 and server time =
      // 50000 give 86400 - 49000 = 37400 seconds left.
      double remainSecond = 86400.0 - (MonoSingleton<TimeManager>.Inst.ServerTimestamp - this._gift.Time);
      this.LeftTime = TimeFormatter.FormatTime(remainSecond, TimeFormatter.TimeUnitType.t1);
      // The server timestamp is truncated to long for this comparison. A vipEndTime still at 0
      // clears IsVip on the first call.
      if (this.vipEndTime < (long) MonoSingleton<TimeManager>.Inst.ServerTimestamp)
        this.IsVip = false;
      // LeftTime is already formatted, so the last visible text may show zero or a negative
      // remainder. Once hidden, later calls return at the top until SetUp runs again.
      if (remainSecond > 0.0)
        return;
      this.Visible = false;
    }
}
