/// <summary>
/// What the player lacks to attack the monster: a free leader, the research, or both.
/// </summary>
public class WorldMonsterLocationConditionsNotExecuteBlock : WorldLocationTextBlock
{
	public WorldMonsterLocationConditionsNotExecuteBlock(bool hasLeader, bool hasResearch)
		: base(GetText(hasLeader, hasResearch), "World/Monsters/WorldMonsterLocationConditionsNotExecuteBlock")
	{
		HasLeader = hasLeader;
		HasResearch = hasResearch;
	}

	public bool HasLeader { get; private set; }

	public bool HasResearch { get; private set; }

	private static string GetText(bool hasLeader, bool hasResearch)
	{
		if (!hasResearch)
		{
			return Language.BossesMonster.ToAttackThisUberInvaderYouNeedUpKnowledge;
		}
		return hasLeader ? Language.BossesMonster.CannotAttackInvaders : Language.Attack_Dialog.YourHeroIsOnTheMarch;
	}
}
