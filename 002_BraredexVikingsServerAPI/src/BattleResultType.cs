namespace Braredex.Vikings.Server.API
{
	/// <summary>
	/// The outcome of a battle. Undefined (0) means no result is set.
	/// </summary>
	public enum BattleResultType
	{
		Undefined,
		Won,
		Lost,
		// Names the client uses that the list lacked; added after the existing values.
		Attacker,
		AttackerWin,
		Defeat,
		Defense,
		// The report list's, report screens' and shared report's names of the attacker's won battle.
		Victory = Won,
		Win = Won,
		Success = Won
	}
}
