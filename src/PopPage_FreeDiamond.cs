/*
 * Free-diamond popup offering a video ad and an offer wall. Awake finds the VideoAd and
 * PointWallAd objects in the scene and subscribes one handler to both availability events, and
 * OnDestroy unsubscribes them. That handler, also run on each OnBringIn, recomputes both
 * availability flags. The click methods play an ad only when its flag is set and show a red tip
 * otherwise.
 */
using UnityEngine;

public class PopPage_FreeDiamond : AbstractPage
{
    private readonly UIBinding.Property<string> _privateTitleProperty = new UIBinding.Property<string>();

    public string Title
    {
        get
        {
            return this._privateTitleProperty.GetValue();
        }
        set
        {
            this._privateTitleProperty.SetValue(value);
        }
    }

    private readonly UIBinding.BoolProperty _privateOffersAvailableProperty = new UIBinding.BoolProperty();

    public bool OffersAvailable
    {
        get
        {
            return this._privateOffersAvailableProperty.GetValue();
        }
        set
        {
            this._privateOffersAvailableProperty.SetValue(value);
        }
    }

    private readonly UIBinding.BoolProperty _privateVideoAvailableProperty = new UIBinding.BoolProperty();

    public bool VideoAvailable
    {
        get
        {
            return this._privateVideoAvailableProperty.GetValue();
        }
        set
        {
            this._privateVideoAvailableProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Either reference may be null when no such object is in the scene; the availability handler
    /// then treats that ad as unavailable.
    /// </summary>
    private VideoAd _videoAd;
    private PointWallAd _pointWallAd;

    public void ClickVideo()
    {
        if (this.VideoAvailable)
        {
            GameAnalysis.Event("视频广告", null);
            _videoAd.PlayAd();
            // Cleared right away, so a second tap shows the no-video tip until the ad reports
            // availability again.
            this.VideoAvailable = false;
        }
        else
        {
            MonoSingletonAC<TipsMar>.Inst.Create(LanguageManager.GetValue("NoVideoMsg"), Color.red);
        }
    }

    public void ClickOffers()
    {
        if (this.OffersAvailable)
        {
            GameAnalysis.Event("积分墙", null);
            _pointWallAd.PlayAd();
            this.OffersAvailable = false;
        }
        else
        {
            MonoSingletonAC<TipsMar>.Inst.Create(LanguageManager.GetValue("NoOfferMsg"), Color.red);
        }
    }

    public void OnTapClose()
    {
        this.Hide();
    }

    public void ClickClose()
    {
        this.Hide();
    }

    protected override void Awake()
    {
        base.Awake();

        this._videoAd = FindObjectOfType<VideoAd>();
        this._pointWallAd = FindObjectOfType<PointWallAd>();
        if (this._videoAd != null)
        {
            this._videoAd.OnAdAvailabilityChange += this.OnAdAvailabilityChange;
        }

        if (this._pointWallAd != null)
        {
            this._pointWallAd.OnAdAvailabilityChange += this.OnAdAvailabilityChange;
        }
    }

    /// <summary>
    /// Removes the handlers added in Awake so the ad objects stop calling into this destroyed page.
    /// </summary>
    public override void OnDestroy()
    {
        base.OnDestroy();

        if (this._videoAd != null)
        {
            this._videoAd.OnAdAvailabilityChange -= this.OnAdAvailabilityChange;
        }

        if (this._pointWallAd != null)
        {
            this._pointWallAd.OnAdAvailabilityChange -= this.OnAdAvailabilityChange;
        }
    }

    public override void OnCreate()
    {
        this.Title = LanguageManager.GetValue("FreeDiamond");
    }

    /// <summary>
    /// Shared by both ads: a change from either one recomputes both flags from scratch.
    /// </summary>
    private void OnAdAvailabilityChange()
    {
        this.VideoAvailable = this._videoAd != null && this._videoAd.IsAdAvailable();
        this.OffersAvailable = this._pointWallAd != null && this._pointWallAd.IsAdAvailable();
    }

    public override void OnBringIn()
    {
        this.OnAdAvailabilityChange();
    }
}
