namespace Braredex.Vikings.Server.API
{
	/// <summary>
	/// The hero's current activity.
	/// </summary>
	public enum HeroStateType
	{
		Undefined,
		Free,
		Attack,
		// Names the client uses that the list lacked; added after the existing values.
		Garrisoned,
		Idle,
		INTHEWAR
	}
}
