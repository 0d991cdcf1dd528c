/// <summary>
/// The conditions of relocating the city to another kingdom.
/// </summary>
public class CityRelocationContent : WorldLocationTextBlock
{
	public CityRelocationContent() : base(Language.TeleportToOldKingdoms_Dialog.ConditionsResettlementCaption, "World/CityRelocationContent")
	{
	}
}
