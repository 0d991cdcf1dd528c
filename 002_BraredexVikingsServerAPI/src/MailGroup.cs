namespace Braredex.Vikings.Server.API
{
	/// <summary>
	/// Mail folders.
	/// </summary>
	public enum MailGroup
	{
		Undefined,
		Battle,
		Private,
		System,
		// Names the client uses that the list lacked; added after the existing values.
		LetterInbox,
		LetterTrash,
		Reports,
		Null = Undefined
	}
}
