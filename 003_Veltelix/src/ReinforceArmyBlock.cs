using Data;

/// <summary>
/// The leaders of a reinforcement: its hero and its counselor, when sent.
/// </summary>
public class ReinforceArmyBlock : WorldLocationTextBlock
{
	public ReinforceArmyBlock(ReinforceData reinforce)
		: base(reinforce.HasHero ? Language.Attack_Dialog.ArmyLedByHeroReceivesAdditionalBonuses : string.Empty, "Embassy/ReinforceArmyBlock")
	{
		Reinforce = reinforce;
	}

	public ReinforceData Reinforce { get; private set; }
}
