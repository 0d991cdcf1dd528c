using Braredex.Vikings.Server.API.Dictionary;
using EZData;

/// <summary>
/// The state of a place of power (open, under siege, under protection, captured) and the time it
/// has held it.
/// </summary>
public class WonderStatusControl : DynamicControl
{
	private readonly Property<string> _privateStatusProperty = new Property<string>();
	private readonly Property<string> _privateTimeProperty = new Property<string>();

	public WonderStatusControl() : base("World/Wonder/WonderStatusControl")
	{
	}

	public Property<string> StatusProperty { get { return _privateStatusProperty; } }
	public string Status { get { return StatusProperty.GetValue(); } set { StatusProperty.SetValue(value); } }

	public Property<string> TimeProperty { get { return _privateTimeProperty; } }
	public string Time { get { return TimeProperty.GetValue(); } set { TimeProperty.SetValue(value); } }

	protected override void CreateControls()
	{
		base.CreateControls();
		PerSecondUpdate();
	}

	protected override void PerSecondUpdate()
	{
		base.PerSecondUpdate();
		// Without location data, the previous status and time stay as they were.
		if (Data == null || Data.WorldLocation == null || Data.WorldLocation.Data == null)
		{
			return;
		}
		var location = Data.WorldLocation.Data;
		// UnderProtection and Protected show the same text. Every other state, listed or not,
		// shows Open.
		switch (location.WonderState)
		{
			case WonderLocationState.Siege:
				Status = Language.Locations_Dialog.Siege;
				break;
			case WonderLocationState.UnderProtection:
			case WonderLocationState.Protected:
				Status = Language.Locations_Dialog.UnderProtection;
				break;
			default:
				Status = Language.Locations_Dialog.Open;
				break;
		}
		// The time is blank at zero or less, so no negative span is shown.
		Time = location.StateTimeSeconds > 0 ? Helper.SecondsToString(location.StateTimeSeconds, " ") : string.Empty;
	}
}
