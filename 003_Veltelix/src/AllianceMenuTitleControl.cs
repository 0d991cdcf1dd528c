/// <summary>
/// The "clan menu" title above the alliance menu entries.
/// </summary>
public class AllianceMenuTitleControl : DynamicControl
{
	private readonly EZData.Property<string> _privateTextProperty = new EZData.Property<string>();

	public AllianceMenuTitleControl() : base("AlliancePanel/AllianceMenuTitleControl")
	{
		Text = Language.Alliance_PlayerIn_Dialog.MenuOfClan;
	}

	public EZData.Property<string> TextProperty
	{
		get { return _privateTextProperty; }
	}

	public string Text
	{
		get { return TextProperty.GetValue(); }
		set { TextProperty.SetValue(value); }
	}
}
