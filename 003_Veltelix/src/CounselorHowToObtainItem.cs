/*
 * A single-text row: the constructor stores the text in TextProperty, which the prefab binds to
 * display it.
 */
using EZData;
using UnityEngine;


public class CounselorHowToObtainItem : DynamicControl
{
	private readonly EZData.Property<string> _privateTextProperty = new EZData.Property<string>();

	public CounselorHowToObtainItem(string text)
		: base(@"Counselor/CounselorHowToObtainItem")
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
