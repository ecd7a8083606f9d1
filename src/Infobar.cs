/*
 * Holds one bound info row (active flag, icon, key label, value text) and fills it from either a
 * numeric range or a plain count. Each SetUp overload first sets Active from its input. Only when
 * the row is active does it write Value and then the key and icon through Set. When inactive, the
 * previous Value, Key and Icon stay as they were.
 */
using System;
using UIBinding;

public class Infobar : ItemContext
{
	private readonly BoolProperty _privateActiveProperty = new BoolProperty();

	private readonly Property<string> _privateIconProperty = new Property<string>();

	private readonly Property<string> _privateKeyProperty = new Property<string>();

	private readonly Property<string> _privateValueProperty = new Property<string>();

	public bool Active
	{
		get
		{
			return _privateActiveProperty.GetValue();
		}
		set
		{
			_privateActiveProperty.SetValue(value);
		}
	}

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

	public string Key
	{
		get
		{
			return _privateKeyProperty.GetValue();
		}
		set
		{
			_privateKeyProperty.SetValue(value);
		}
	}

	public string Value
	{
		get
		{
			return _privateValueProperty.GetValue();
		}
		set
		{
			_privateValueProperty.SetValue(value);
		}
	}

	/// <summary>
	/// A range whose max is 0 or less hides the row. Without valueFunc, min 5 and max 20 show
	/// "5-20"; a supplied valueFunc replaces that text entirely.
	/// </summary>
	public void SetUp(IntValueRange range, string key = "", string icon = "", Func<string> valueFunc = null)
	{
		Active = range.max > 0;
		if (Active)
		{
			if (valueFunc == null)
			{
				Value = $"{range.min}-{range.max}";
			}
			else
			{
				Value = valueFunc();
			}
			Set(key, icon);
		}
	}

	/// <summary>
	/// A count of 3 shows "x3"; zero or a negative count hides the row.
	/// </summary>
	public void SetUp(int amount, string key = "", string icon = "", Func<string> valueFunc = null)
	{
		Active = amount > 0;
		if (Active)
		{
			if (valueFunc == null)
			{
				Value = $"x{amount}";
			}
			else
			{
				Value = valueFunc();
			}
			Set(key, icon);
		}
	}

	private void Set(string key, string icon)
	{
		SetKey(key);
		SetIcon(icon);
	}

	private void SetKey(string key)
	{
		Key = key;
	}

	private void SetIcon(string icon)
	{
		Icon = icon;
	}
}
