using Data;
using EZData;

/// <summary>
/// Warns that the player's newcomer protection ends if he attacks, with the protection's time
/// left.
/// </summary>
public class WorldAttackNewbieWarningBlock : DialogControl
{
	private readonly LocationBoostData _boost;
	private readonly Property<string> _privateTimeProperty = new Property<string>();

	public WorldAttackNewbieWarningBlock(LocationBoostData boost) : base("World/WorldAttackNewbieWarningBlock")
	{
		_boost = boost;
	}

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
		Time = _boost != null && _boost.RemainingTime > 0 ? _boost.RemainingTime.SecondsToString() : string.Empty;
	}
}
