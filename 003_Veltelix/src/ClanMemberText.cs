/*
 * Text control loaded from World/ClanMemberBlockText that shows the localized notice that a
 * location captured by a jarl of your clan cannot be attacked.
 */
using EZData;

internal class ClanMemberText : DynamicControl
{
	private readonly EZData.Property<string> _privateTextProperty = new EZData.Property<string>();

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

	public ClanMemberText()
		: base("World/ClanMemberBlockText")
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		// Set after the base controls are created, so the bound label exists to receive it.
		Text = Language.Locations_Dialog.CannotAttackLocationCapturedByJarlOfYourClan;
	}
}
