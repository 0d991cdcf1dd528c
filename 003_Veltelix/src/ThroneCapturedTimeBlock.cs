/*
 * Shows the state time of the panel's location, redrawn every second.
 */
using EZData;

/// <summary>
/// How long the throne of the panel's location has been held.
/// </summary>
public class ThroneCapturedTimeBlock : DynamicControl
{
	private readonly Property<string> _privateTimeProperty = new Property<string>();

	public ThroneCapturedTimeBlock() : base("World/Throne/ThroneCapturedTimeBlock")
	{
	}

	public Property<string> TimeProperty { get { return _privateTimeProperty; } }
	public string Time { get { return TimeProperty.GetValue(); } set { TimeProperty.SetValue(value); } }

	protected override void CreateControls()
	{
		base.CreateControls();
		// Filling the time right away keeps the text from staying blank until the first tick.
		PerSecondUpdate();
	}

	protected override void PerSecondUpdate()
	{
		base.PerSecondUpdate();
		var location = Data != null && Data.WorldLocation != null ? Data.WorldLocation.Data : null;
		// The absolute value is shown, so -90 and 90 both read as 90 seconds; with no location
		// data the text is empty.
		Time = location != null ? Helper.SecondsToString(System.Math.Abs(location.StateTimeSeconds), " ") : string.Empty;
	}
}
