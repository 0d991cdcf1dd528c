/// <summary>
/// The hero who could fight the monster (or boss, on level 7) is on a march.
/// </summary>
public class WorldMonsterLocationHeroIsBusyBlock : WorldLocationTextBlock
{
	public WorldMonsterLocationHeroIsBusyBlock(bool isBoss)
		: base(Language.Attack_Dialog.YourHeroIsOnTheMarch, isBoss ? "World/Monsters/BossMonsterLocationHeroIsBusyBlock" : "World/Monsters/WorldMonsterLocationHeroIsBusyBlock")
	{
	}
}
