/*
 * Outcome of a march: success, lost or failed, Undefined at 0.
 */
namespace Braredex.Vikings.Server.API
{
	public enum MarchResultType
	{
		Undefined,
		Success,
		Lost,
		Fail
	}
}
