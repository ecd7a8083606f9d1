/*
 * Holds one attribute row of the garage view as bindable values: two sprite names, a display name,
 * a number and two bar fractions. Each public property reads and writes its own UIBinding
 * property, so widgets bound to the row follow the changes, and the page that owns the row fills
 * every field.
 */
using System;
using UIBinding;

public class GarageAttrModel : global::UIBinding.ItemContext
{
	public global::System.String Icon
	{
		get
		{
			return this._privateIconProperty.GetValue();
		}
		set
		{
			this._privateIconProperty.SetValue(value);
		}
	}

	public global::System.String AttrName
	{
		get
		{
			return this._privateAttrNameProperty.GetValue();
		}
		set
		{
			this._privateAttrNameProperty.SetValue(value);
		}
	}

	/// <summary>
	/// Val holds the tank's final attribute value, while Progress and BaseProgress hold fractions
	/// of a configured display maximum that the page fills.
	/// </summary>
	public global::System.Single Val
	{
		get
		{
			return this._privateValProperty.GetValue();
		}
		set
		{
			this._privateValProperty.SetValue(value);
		}
	}

	public global::System.Single Progress
	{
		get
		{
			return this._privateProgressProperty.GetValue();
		}
		set
		{
			this._privateProgressProperty.SetValue(value);
		}
	}

	public global::System.Single BaseProgress
	{
		get
		{
			return this._privateBaseProgressProperty.GetValue();
		}
		set
		{
			this._privateBaseProgressProperty.SetValue(value);
		}
	}

	public global::System.String BgIcon
	{
		get
		{
			return this._privateBgIconProperty.GetValue();
		}
		set
		{
			this._privateBgIconProperty.SetValue(value);
		}
	}

	private global::UIBinding.Property<global::System.String> _privateIconProperty = new global::UIBinding.Property<global::System.String>();

	private global::UIBinding.Property<global::System.String> _privateAttrNameProperty = new global::UIBinding.Property<global::System.String>();

	private global::UIBinding.FloatProperty _privateValProperty = new global::UIBinding.FloatProperty();

	private global::UIBinding.FloatProperty _privateProgressProperty = new global::UIBinding.FloatProperty();

	private global::UIBinding.FloatProperty _privateBaseProgressProperty = new global::UIBinding.FloatProperty();

	private global::UIBinding.Property<global::System.String> _privateBgIconProperty = new global::UIBinding.Property<global::System.String>();

	/// <summary>
	/// A plain field, not a bound property, so changing it sends no update to the view; it records
	/// which attribute the row shows.
	/// </summary>
	public global::TankAttrType attrType;
}
