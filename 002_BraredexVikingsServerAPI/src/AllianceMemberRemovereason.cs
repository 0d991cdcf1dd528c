/*
 * Tells whether a member left the clan or was removed.
 */
namespace Braredex.Vikings.Server.API
{
	public enum AllianceMemberRemovereason
	{
		Undefined,
		UserLeave,
		UserRemoved
	}
}
