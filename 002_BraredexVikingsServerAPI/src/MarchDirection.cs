namespace Braredex.Vikings.Server.API
{
	/// <summary>
	/// The phase a march is in.
	/// </summary>
	public enum MarchDirection
	{
		Undefined,
		Forward,
		Waiting,
		Mining,
		Backward,
		AssaultWait,
		Fighting
	}
}
