/// <summary>
/// The heading above the conditions of moving to the kingdom of kingdoms.
/// </summary>
public class ThroneTeleportConditionsHeader : WorldLocationTextBlock
{
	public ThroneTeleportConditionsHeader(string text) : base(text, "World/Throne/ThroneTeleportConditionsHeader")
	{
	}
}
