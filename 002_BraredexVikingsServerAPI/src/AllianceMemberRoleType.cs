namespace Braredex.Vikings.Server.API
{
	/// <summary>
	/// Alliance member ranks. Their order sets the numeric values sent on the wire.
	/// </summary>
	public enum AllianceMemberRoleType
	{
		Undefined,
		Leader,
		Rang4,
		Rang3,
		Rang2,
		Rang1
	}
}
