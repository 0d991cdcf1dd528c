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
		System
	}
}
