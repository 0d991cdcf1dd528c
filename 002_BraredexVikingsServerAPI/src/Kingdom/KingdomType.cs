namespace Braredex.Vikings.Server.API.Kingdom
{
	/// <summary>
	/// Kind of kingdom a competition runs in.
	/// </summary>
	public enum KingdomType
	{
		Global = 0,
		Throne,
		KingdomWithFreeQuest,
		MongolianEmpire
	}
}
