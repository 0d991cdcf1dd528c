/// <summary>
/// Whether the player's VIP status is on ("sid" of the VIP status data).
/// </summary>
public enum VipStatusType
{
	InActive = 0,
	Active = 1,
}
