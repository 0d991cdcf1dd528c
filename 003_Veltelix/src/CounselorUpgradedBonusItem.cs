/*
 * One bonus row for the upgrade dialog, with three bound strings: the bonus name, its current
 * value and the increase over the previous quality. All three are set in the constructor.
 * CounselorUpgradedContent passes an empty string as the increase when the value did not change,
 * so the third field shows nothing.
 */
using UnityEngine;
using EZData;

/// <summary>
/// View model of counselor upgraded dialog. Makes possible to connect prefab <-> data from backend 
/// (without code)
/// </summary>
public class CounselorUpgradedBonusItem : DynamicControl
{
	private readonly EZData.Property<string> _privateTextProperty = new EZData.Property<string>();

	private readonly EZData.Property<string> _privateValueProperty = new EZData.Property<string>();

	/// <summary>
	/// Holds the formatted increase, for example the change from 8 to 10 as formatted by
	/// DataHelper; it is empty when there is no change.
	/// </summary>
	private readonly EZData.Property<string> _privateAddValueProperty = new EZData.Property<string>();

	#region Public properties

	/// <summary>
	/// Arguments map in order to Text, Value and AddValue.
	/// </summary>
	public CounselorUpgradedBonusItem(string text, string value, string additionalValue) : base(@"Counselor/CounselorUpgradedBonusItem")
	{
		Text = text;
		Value = value;
		AddValue = additionalValue;
	}

	public EZData.Property<string> TextProperty
	{
		get
		{
			return _privateTextProperty;
		}
	}

	public string Text
	{
		get
		{
			return TextProperty.GetValue();
		}

		set
		{
			TextProperty.SetValue(value);
		}
	}
	public EZData.Property<string> ValueProperty
	{
		get
		{
			return _privateValueProperty;
		}
	}

	public string Value
	{
		get
		{
			return ValueProperty.GetValue();
		}

		set
		{
			ValueProperty.SetValue(value);
		}
	}
	
	public EZData.Property<string> AddValueProperty
	{
		get
		{
			return _privateAddValueProperty;
		}
	}

	public string AddValue
	{
		get
		{
			return AddValueProperty.GetValue();
		}

		set
		{
			AddValueProperty.SetValue(value);
		}
	}
	#endregion
}
