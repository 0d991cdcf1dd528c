/// <summary>
/// The line under the conditions of moving to the kingdom of kingdoms.
/// </summary>
public class ThroneTeleportConditionsFooter : WorldLocationTextBlock
{
	public ThroneTeleportConditionsFooter() : base(Language.TeleportToOldKingdoms_Dialog.ConditionsUnderWhichCityCanNotTransferred, "World/Throne/ThroneTeleportConditionsFooter")
	{
	}
}
