/*
 * Binds three strings to the TabDescriptionWithCounterControl prefab. The tab text and the counter
 * label are set at construction. The units count is left unset here, so whoever holds the control
 * must fill it in.
 */
using EZData;

/// <summary>
/// The text at the top of a command center tab with the count of the troops it lists.
/// </summary>
public class CommandCenterTabDescriptionWithCounterControl : DynamicControl
{
	private readonly Property<string> _privateTextProperty = new Property<string>();
	private readonly Property<string> _privateCounterLabelProperty = new Property<string>();
	private readonly Property<string> _privateUnitsCountProperty = new Property<string>();

	public CommandCenterTabDescriptionWithCounterControl(string text, string counterLabel) : base("BuildingsPanel/CommandCenter/TabDescriptionWithCounterControl")
	{
		Text = text;
		CounterLabel = counterLabel;
	}

	public Property<string> TextProperty { get { return _privateTextProperty; } }
	public string Text { get { return TextProperty.GetValue(); } set { TextProperty.SetValue(value); } }

	public Property<string> CounterLabelProperty { get { return _privateCounterLabelProperty; } }
	public string CounterLabel { get { return CounterLabelProperty.GetValue(); } set { CounterLabelProperty.SetValue(value); } }

	/// <summary>
	/// UnitsCount is a string, so the caller formats the troop number before setting it.
	/// </summary>
	public Property<string> UnitsCountProperty { get { return _privateUnitsCountProperty; } }
	public string UnitsCount { get { return UnitsCountProperty.GetValue(); } set { UnitsCountProperty.SetValue(value); } }
}
