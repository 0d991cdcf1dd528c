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
		// Names the client uses that the list lacked; added after the existing values. A hero at home is
		// Free to the march checks and Garrisoned to the appearance change: one state under two names.
		Garrisoned = Free,
		Idle = 4,
		INTHEWAR = 5
	}
}
