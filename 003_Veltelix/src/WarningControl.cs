/// <summary>
/// One warning row of a dialog; its text is WarningCaption.
/// </summary>
public class WarningControl : DynamicControl
{
	private readonly EZData.Property<string> _privateWarningCaptionProperty = new EZData.Property<string>();

	public WarningControl()
		: base("Common/WarningControl")
	{
	}

	public EZData.Property<string> WarningCaptionProperty { get { return _privateWarningCaptionProperty; } }
	public string WarningCaption { get { return WarningCaptionProperty.GetValue(); } set { WarningCaptionProperty.SetValue(value); } }
}
