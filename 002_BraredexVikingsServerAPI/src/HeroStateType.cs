namespace Braredex.Vikings.Server.API
{
	/// <summary>
	/// The hero's current activity.
	/// </summary>
	public enum HeroStateType
	{
		Undefined,
		Free,
		Attack
	}
}
