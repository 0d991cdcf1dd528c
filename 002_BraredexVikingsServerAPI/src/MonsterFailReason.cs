namespace Braredex.Vikings.Server.API
{
	/// <summary>
	/// The reason a march against a monster failed (read from "fid").
	/// </summary>
	public enum MonsterFailReason
	{
		Undefined,
		AlienCitadelUnableStartBattleOrMarhcWithoutJarl,
		MonsterAlreadySuppressed,
		MonsterAlreadySuppressedIndex1,
		NotEnoughEnergyOrPositionUnavailable
	}
}
