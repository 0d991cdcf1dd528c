/// <summary>
/// A text about a war between kingdoms in a location's dialog (how to return home, where the player's city stands).
/// </summary>
public class WorldKingdomsBattleLocationTextBlock : WorldLocationTextBlock
{
	public WorldKingdomsBattleLocationTextBlock(string text) : base(text, "World/KingdomsBattle/WorldKingdomsBattleLocationTextBlock")
	{
	}
}
