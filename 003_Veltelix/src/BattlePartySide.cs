/// <summary>
/// The side of a battle an effect or a statistic applies to; All is any side.
/// </summary>
public enum BattlePartySide
{
	All = 0,
	Attack = 1,
	Defense = 2,
	AttackerMarch = 3,
	Defender = 4,
	DefenderWall = 5,
}
