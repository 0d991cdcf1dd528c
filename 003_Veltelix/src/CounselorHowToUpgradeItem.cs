/*
 * A single-line row for the upgrade hint; the constructor stores the text in TextProperty, which
 * the prefab binds to display it.
 */
using EZData;
using UnityEngine;


public class CounselorHowToUpgradeItem : DynamicControl
{
	private readonly EZData.Property<string> _privateTextProperty = new EZData.Property<string>();

	public CounselorHowToUpgradeItem(string text)
		: base(@"Counselor/CounselorHowToUpgradeItem")
	{
		Text = text;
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
}
