/// <summary>
/// The hero's part of a march being sent: the player's hero, or another leader's provider.
/// </summary>
public class WorldSendHeroBlock : WorldSendHumanBlock
{
	public WorldSendHeroBlock() : this(UserHeroDataProvider.Instance)
	{
	}

	public WorldSendHeroBlock(HumanDataProvider provider, HintControl hint = null) : base(provider, hint)
	{
	}
}
