using Data;

/// <summary>
/// One side of a reinforcement mail: the player who received or who sent the troops.
/// </summary>
public class ReportMailUserReinforce : ReportMailUser
{
	private readonly BattlePartyData _reinforceParty;

	public ReportMailUserReinforce(BattlePartyData party, bool receiver, string prefabName = "User")
		: base(receiver, prefabName)
	{
		_reinforceParty = party;
	}

	protected override BattlePartyData Party
	{
		get { return _reinforceParty; }
	}
}
