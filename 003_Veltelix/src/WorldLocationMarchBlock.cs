using Braredex.Vikings.Server.API;
using EZData;

/// <summary>
/// The player's march mining this location: how much it gathered and how long it still mines;
/// hidden while no march of the player stands there.
/// </summary>
public class WorldLocationMarchBlock : DialogControl
{
	private readonly Property<string> _privateMinedProperty = new Property<string>();
	private readonly Property<string> _privateTimeProperty = new Property<string>();
	private Data.MarchData _march;

	public WorldLocationMarchBlock() : base("World/WorldLocationMarchBlock")
	{
	}

	public Property<string> MinedProperty { get { return _privateMinedProperty; } }
	public string Mined { get { return MinedProperty.GetValue(); } set { MinedProperty.SetValue(value); } }

	public Property<string> TimeProperty { get { return _privateTimeProperty; } }
	public string Time { get { return TimeProperty.GetValue(); } set { TimeProperty.SetValue(value); } }

	protected override void CreateControls()
	{
		base.CreateControls();
		_march = DataHelper.GetMarchByPoint(Data.WorldLocation.Data.Point, Data.CityId, MarchDirection.Mining);
		Visible = _march != null;
		PerSecondUpdate();
	}

	protected override void PerSecondUpdate()
	{
		base.PerSecondUpdate();
		if (_march == null)
		{
			return;
		}
		// What the stay has gathered so far, as the garrison's row counts it.
		Mined = Helper.FormatNumberWithSeparator((long)System.Math.Floor((1f - _march.RemainingTime / _march.TotalTime) * _march.MiningCapacity));
		Time = _march.RemainingTime > 0 ? _march.RemainingTime.SecondsToString() : string.Empty;
	}
}
