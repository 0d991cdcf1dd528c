/// <summary>
/// An empty cell of another kingdom where the player's city cannot move.
/// </summary>
public class WorldKingdomsNotMyPhantomBlock : WorldLocationTextBlock
{
	public WorldKingdomsNotMyPhantomBlock() : base(Language.Locations_Dialog.LocationNotCapturedCantMoveTownTownLevelAndNotYourOpponent, "World/KingdomsBattle/WorldKingdomsNotMyPhantomBlock")
	{
	}
}
