namespace Braredex.Vikings.Server.API.User
{
	/// <summary>
	/// Reason of a ban, sent as the integer "r" of the ban error. The client names no value: the integer
	/// indexes the language list BanConditions_Description.
	/// </summary>
	public enum BanReason
	{
	}
}
