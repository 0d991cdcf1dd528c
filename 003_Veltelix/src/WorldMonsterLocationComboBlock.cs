/// <summary>
/// Attacking the same monsters in a row strengthens the hero.
/// </summary>
public class WorldMonsterLocationComboBlock : WorldLocationTextBlock
{
	public WorldMonsterLocationComboBlock() : base(Language.BossesMonster.SerialAttackIncreaseStats, "World/Monsters/WorldMonsterLocationComboBlock")
	{
	}
}
