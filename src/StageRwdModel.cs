/*
 * Holds the bindable display state of one stage reward item, which BountyModel keeps in its
 * StageRwdList collection; Icon, PosRate, Light and Received each read and write a private
 * UIBinding property object.
 */
using UnityEngine;

public class StageRwdModel : UIBinding.ItemContext {

	/// <summary>
	/// stage is a plain field, not a bound property, so changing it goes through no binding object.
	/// </summary>
	public int stage;

	private UIBinding.Property<string> _privateIconProperty = new UIBinding.Property<string>();
	//位置
	private UIBinding.FloatProperty _privatePosRateProperty = new UIBinding.FloatProperty();
	private UIBinding.BoolProperty _privateLightProperty = new UIBinding.BoolProperty();
	private UIBinding.BoolProperty _privateReceivedProperty = new UIBinding.BoolProperty();

	public string Icon
	{
		get
		{
			return _privateIconProperty.GetValue();
		}
		set
		{
			_privateIconProperty.SetValue(value);
		}
	}
	//位置
	public float PosRate
	{
		get
		{
			return _privatePosRateProperty.GetValue();
		}
		set
		{
			_privatePosRateProperty.SetValue(value);
		}
	}
	public bool Light
	{
		get
		{
			return _privateLightProperty.GetValue();
		}
		set
		{
			_privateLightProperty.SetValue(value);
		}
	}
	public bool Received
	{
		get
		{
			return _privateReceivedProperty.GetValue();
		}
		set
		{
			_privateReceivedProperty.SetValue(value);
		}
	}
}
