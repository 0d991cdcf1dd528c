/// <summary>
/// The monster needs a research the player has not studied, or a clan.
/// </summary>
public class WorldMonsterLocationNotHasResearchOrClanBlock : WorldLocationTextBlock
{
	public enum BlockType
	{
		Research,
		Clan,
	}

	public WorldMonsterLocationNotHasResearchOrClanBlock(BlockType type)
		: base(type == BlockType.Research ? Language.BossesMonster.ToAttackThisUberInvaderYouNeedUpKnowledge : Language.Message.OnlyJarlsConsistingClansCanAttackPlacesOfPower, "World/Monsters/WorldMonsterLocationNotHasResearchOrClanBlock")
	{
		Type = type;
	}

	public BlockType Type { get; private set; }
}
