namespace Braredex.Vikings.Server.API
{
	/// <summary>
	/// The alliance membership policy. Undefined is 0.
	/// </summary>
	public enum AllianceStatusType
	{
		Undefined,
		Opened,
		Closed,
		Private,
		// Names the client uses that the list lacked; added after the existing values.
		ByInvitation,
		FreeEntry,
		// The screens' name of an open clan.
		Open = Opened
	}
}
