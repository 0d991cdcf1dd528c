/// <summary>
/// What a boss's lair is and how long it stays on the map.
/// </summary>
public class BossMonsterLairDetailsBlock : WorldLocationTextBlock
{
	public BossMonsterLairDetailsBlock() : base(Language.BossesMonster.UberInvadersTimeOnGlobalMap, "World/Monsters/BossMonsterLairDetailsBlock")
	{
	}
}
