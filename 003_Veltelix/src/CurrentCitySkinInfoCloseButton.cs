/// <summary>
/// The close button of the city skin boost dialog.
/// </summary>
public class CurrentCitySkinInfoCloseButton : DynamicControl
{
	/// <summary>
	/// Backing store for the bound button caption.
	/// </summary>
	private readonly EZData.Property<string> _privateTextProperty = new EZData.Property<string>();

	public CurrentCitySkinInfoCloseButton()
		: base("CitySkin/CurrentCitySkinInfoCloseButton")
	{
		// The caption is set once here, from the shared Close string; nothing in this class
		// changes it later.
		Text = Language.Common.Close;
	}

	public EZData.Property<string> TextProperty { get { return _privateTextProperty; } }
	public string Text { get { return TextProperty.GetValue(); } set { TextProperty.SetValue(value); } }

	public void Click()
	{
		// Closing goes through the panel manager's back step.
		PanelManager.Back();
	}
}
