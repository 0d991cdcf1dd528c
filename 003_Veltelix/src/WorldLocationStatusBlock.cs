/*
 * Sets a status row for the dialog's world location once, in CreateControls: a fixed caption and
 * one of three texts chosen from the location's wonder state and fire flag. Nothing here refreshes
 * the row later.
 */
using Braredex.Vikings.Server.API.Dictionary;
using EZData;

/// <summary>
/// The state of a world location: open, burning (under siege) or, for a place of power, its
/// wonder state.
/// </summary>
public class WorldLocationStatusBlock : DialogControl
{
	private readonly Property<string> _privateCaptionProperty = new Property<string>();
	private readonly Property<string> _privateStatusProperty = new Property<string>();

	public WorldLocationStatusBlock() : base("World/WorldLocationStatusBlock")
	{
	}

	public Property<string> CaptionProperty { get { return _privateCaptionProperty; } }
	public string Caption { get { return CaptionProperty.GetValue(); } set { CaptionProperty.SetValue(value); } }

	public Property<string> StatusProperty { get { return _privateStatusProperty; } }
	public string Status { get { return StatusProperty.GetValue(); } set { StatusProperty.SetValue(value); } }

	protected override void CreateControls()
	{
		base.CreateControls();
		Caption = Language.Locations_Dialog.Status;
		var location = Data.WorldLocation.Data;
		// Siege wins: a burning location shows Siege even when its wonder state is
		// UnderProtection, because this test runs first.
		if (location.WonderState == WonderLocationState.Siege || location.InFire)
		{
			Status = Language.Locations_Dialog.Siege;
		}
		else if (location.WonderState == WonderLocationState.UnderProtection)
		{
			Status = Language.Locations_Dialog.UnderProtection;
		}
		else
		{
			// Any remaining case, such as a location that is not burning and is neither besieged
			// nor protected.
			Status = Language.Locations_Dialog.Open;
		}
	}
}
