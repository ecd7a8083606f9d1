/*
 * Shows queued donation notices one at a time. OnRefresh turns the TycoonName and TankId
 * parameters into a queued message and clears the parameters, and OnBringIn shows the oldest
 * message. The page hides itself StayDuration seconds after it appears. If messages are still
 * queued when it finishes dismissing, it shows itself again, which brings in the next one.
 */
using System.Collections.Generic;

public class PopPage_DonationMsg : AbstractPage
{
	public string BlueprintInfo
	{
		get
		{
			return this._privateBlueprintInfoProperty.GetValue();
		}
		set
		{
			this._privateBlueprintInfoProperty.SetValue(value);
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

	public override void OnCreate()
	{
	}

	public override void OnBringIn()
	{
		// With an empty queue, the labels keep the previous message's text.
		if (this._msgQuene.Count > 0)
		{
			this.Setup(this._msgQuene.Dequeue());
		}
	}

	public override void OnFinishBringIn()
	{
		base.Invoke("Hide", this.StayDuration);
	}

	public override void OnFinishDismiss()
	{
		if (this._msgQuene.Count > 0)
		{
			PageMgr.ShowPopPage(this.PageName, null);
		}
	}

	private void AddMsgToQuene()
	{
		// Both keys are required; otherwise nothing is queued, although OnRefresh still clears
		// Param.
		if (base.Param.ContainsKey("TycoonName") && base.Param.ContainsKey("TankId"))
		{
			this._msgQuene.Enqueue(new PopPage_DonationMsg.DonationMsg
			{
				TycoonName = (string)base.Param["TycoonName"],
				TankId = (int)base.Param["TankId"]
			});
		}
	}

	private void Setup(PopPage_DonationMsg.DonationMsg msg)
	{
		this.TycoonName = msg.TycoonName;
		this.BlueprintInfo = LanguageManager.GetValue("DonationBlueprintInfo", new object[]
		{
			LocalizeUtils.GetTankName(msg.TankId)
		});
	}

	public override void OnRefresh()
	{
		this.AddMsgToQuene();
		base.Param.Clear();
	}

	private readonly Queue<PopPage_DonationMsg.DonationMsg> _msgQuene = new Queue<PopPage_DonationMsg.DonationMsg>();

	public float StayDuration = 2f;

	private readonly UIBinding.Property<string> _privateBlueprintInfoProperty = new UIBinding.Property<string>();

	private readonly UIBinding.Property<string> _privateTycoonNameProperty = new UIBinding.Property<string>();

	private struct DonationMsg
	{
		public string TycoonName;

		public int TankId;
	}
}
