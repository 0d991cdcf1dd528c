/*
 * Shows how long founding the alliance city takes, formatted from the given seconds, and a button
 * whose click plays a sound and then runs the caller's build action.
 */
using System;
using EZData;

/// <summary>
/// The time founding the alliance city takes and the button that founds it.
/// </summary>
public class AllianceCityBuildingFooterBlock : DynamicControl
{
	private readonly Action _build;
	private readonly Property<string> _privateTimeProperty = new Property<string>();
	private readonly Property<string> _privateButtonTextProperty = new Property<string>();

	public AllianceCityBuildingFooterBlock(int seconds, Action build) : base("AllianceCity/AllianceCityBuildingFooterBlock")
	{
		_build = build;
		// The time is formatted once, here in the constructor; nothing in this block counts it
		// down.
		Time = Helper.SecondsToString(seconds);
		ButtonText = Language.ClanCity.BuildClanCity;
	}

	public Property<string> TimeProperty { get { return _privateTimeProperty; } }
	public string Time { get { return TimeProperty.GetValue(); } set { TimeProperty.SetValue(value); } }

	public Property<string> ButtonTextProperty { get { return _privateButtonTextProperty; } }
	public string ButtonText { get { return ButtonTextProperty.GetValue(); } set { ButtonTextProperty.SetValue(value); } }

	public void BuildClick()
	{
		SoundManager.Instance.PlaySoundByName("click_base");
		// A null action still plays the click sound but does nothing more.
		if (_build != null)
		{
			_build();
		}
	}
}
