using System;
using EZData;

/// <summary>
/// The question asked before a city skin replaces the one in force: the active skin's name, and
/// Yes (YesClicked, then back) or No (back).
/// </summary>
public class HasAlreadyActivatedCitySkinControl : DynamicControl
{
	private readonly Property<string> _privateTextProperty = new Property<string>();

	public HasAlreadyActivatedCitySkinControl()
		: base("Dialogs/HasAlreadyActivatedCitySkinControl")
	{
	}

	public event Action YesClicked;

	public Property<string> TextProperty { get { return _privateTextProperty; } }
	public string Text { get { return TextProperty.GetValue(); } set { TextProperty.SetValue(value); } }

	protected override void CreateControls()
	{
		base.CreateControls();
		var skin = CoreBase.Game.User.CurrentCity.BoostSkin;
		Text = skin != null
			? Language.Boosts.YouHaveActiveBoostOfThisCategory + " " + Language.Common.CitySkinCaption
			: Language.Boosts.YouSureYouWantToActivateNewBoost;
	}

	public void YesClick()
	{
		PanelManager.Back();
		if (YesClicked != null)
			YesClicked();
	}

	public void NoClick()
	{
		PanelManager.Back();
	}
}
