/// <summary>
/// Declares void delegate types for events and callbacks taking zero to three arguments, plus
/// UpdateHandler, which pairs an UpdateTypes value with one piece of data.
/// </summary>
public delegate void EmptyHandler();
public delegate void ParameterHandler<T>(T arg);
public delegate void Parameter2Handler<T1, T2>(T1 arg1, T2 arg2);
public delegate void Parameter3Handler<T1, T2, T3>(T1 arg1, T2 arg2, T3 arg3);
public delegate void UpdateHandler<T>(UpdateTypes type, T data);

/// <summary>
/// A struct of independent bool checks; each one defaults to false until set.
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
