public delegate void EmptyHandler();

/// <summary>
/// Each flag holds one teleport condition on its own, so a screen can show every unmet condition
/// instead of a single yes or no.
/// </summary>
public struct ElderTeleportConditionsData
{
	public bool HasFreeSpace;
	public bool IsOldAccount;
	public bool HasMinCastleLevel;
	public bool HasAcceptableWoodCount;
	public bool HasAcceptableFoodCount;
	public bool HasAcceptableSilverCount;
	public bool HasAcceptableStoneCount;
	public bool HasAcceptableMetalCount;
	public bool WithoutAlly;
	public bool CanMoveCity;
	public bool IsTeleportCooldownAvailable;
}
