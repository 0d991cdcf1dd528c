/// <summary>
/// Which teleport items move a city: the ordinary ones, or the ones to the throne kingdom.
/// </summary>
public enum TeleportCategory
{
	Default,
	Throne,
}
