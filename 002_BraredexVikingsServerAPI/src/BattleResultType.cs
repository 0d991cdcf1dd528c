namespace Braredex.Vikings.Server.API
{
	/// <summary>
	/// The outcome of a battle. Undefined (0) means no result is set.
	/// </summary>
	public enum BattleResultType
	{
		Undefined,
		Won,
		Lost
	}
}
