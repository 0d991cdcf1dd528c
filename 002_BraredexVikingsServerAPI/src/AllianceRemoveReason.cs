/*
 * Distinguishes clan removals by admin deletion, leader deletion, or user removal.
 */
namespace Braredex.Vikings.Server.API
{
	public enum AllianceRemoveReason
	{
		Undefined,
		AdminDelete,
		LeaderDeleteAlliance,
		LeaderRemoveUser
	}
}
