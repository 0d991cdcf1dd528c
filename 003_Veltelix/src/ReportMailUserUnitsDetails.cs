using System.Collections.Generic;
using Data;

/// <summary>
/// The details of one party's units in a report: how many of each kind went and were lost.
/// </summary>
public class ReportMailUserUnitsDetails : ReportMailBattlePartyBlock
{
	protected readonly bool _victory;

	public ReportMailUserUnitsDetails(BattlePartyData party, bool attacker, bool victory, string prefabName = "UserUnitsDetails")
		: base(attacker, prefabName)
	{
		_party = party;
		_victory = victory;
	}

	/// <summary>
	/// The party's units; isSupport tells the party came to help.
	/// </summary>
	protected List<BattleUnitData> GetUnitCounters(out bool isSupport)
	{
		isSupport = Battle != null && Battle.Reinforces.Contains(Party);
		var units = new List<BattleUnitData>();
		if (Party != null)
			units.AddRange(Party.Units.List);
		return units;
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		Victory = _victory;
	}
}
