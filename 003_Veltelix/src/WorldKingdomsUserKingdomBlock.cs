/// <summary>
/// In which kingdom the player's city stands during a war between kingdoms.
/// </summary>
public class WorldKingdomsUserKingdomBlock : WorldLocationTextBlock
{
	public WorldKingdomsUserKingdomBlock(CityPhantomData phantom)
		: base(Language.TeleportToOldKingdoms_Dialog.InThisKingdomYourCity + " " + (phantom != null ? phantom.Point.Z.ToString() : string.Empty), "World/KingdomsBattle/WorldKingdomsUserKingdomBlock")
	{
	}
}
