/// <summary>
/// Which of the conditions for moving the city to the throne kingdom the player meets; the
/// conditions dialog shows each one.
/// </summary>
public class ThroneTeleportConditionsData
{
	public bool IsOldAccount;
	public bool HasMinCastleLevel;
	public bool WithAlly;
	public bool CanMoveCity;
}
