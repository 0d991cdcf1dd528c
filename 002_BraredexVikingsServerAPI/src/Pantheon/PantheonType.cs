namespace Braredex.Vikings.Server.API.Pantheon
{
	/// <summary>
	/// Pantheon of an ace. None (zero) means no pantheon and serves as the "all" filter; the other
	/// values index the language list PantheonType_Name by position, so they stay contiguous from 0.
	/// </summary>
	public enum PantheonType
	{
		None = 0,
		Pantheon1,
		Pantheon2,
		Pantheon3
	}
}
