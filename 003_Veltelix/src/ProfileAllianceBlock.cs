/*
 * Reads the user's alliance once in CreateControls and fills two bound properties; nothing shown
 * here refreshes them afterwards.
 */
using EZData;

/// <summary>
/// The player's clan on the profile: its name and tag, or that the player has none.
/// </summary>
public class ProfileAllianceBlock : DynamicControl
{
	private readonly Property<string> _privateAllianceNameProperty = new Property<string>();
	private readonly Property<bool> _privateHasAllianceProperty = new Property<bool>();

	public ProfileAllianceBlock()
		: base("BuildingsPanel/Castle/ProfileAllianceBlock")
	{
	}

	public Property<string> AllianceNameProperty { get { return _privateAllianceNameProperty; } }
	public string AllianceName { get { return AllianceNameProperty.GetValue(); } set { AllianceNameProperty.SetValue(value); } }

	public Property<bool> HasAllianceProperty { get { return _privateHasAllianceProperty; } }
	public bool HasAlliance { get { return HasAllianceProperty.GetValue(); } set { HasAllianceProperty.SetValue(value); } }

	protected override void CreateControls()
	{
		base.CreateControls();
		var alliance = CoreBase.Game.User.Alliance;
		HasAlliance = alliance != null;
		// Tag "ABC" and name "Wolves" give "[ABC] Wolves"; with no alliance the name is empty and
		// HasAlliance is false.
		AllianceName = alliance != null ? string.Format("[{0}] {1}", alliance.Tag, alliance.Name) : string.Empty;
	}
}
