/// <summary>
/// The values of MailControlBlock.Type (bound to the prefab as a number).
/// </summary>
public static class MailControlType
{
	/// <summary>
	/// The block above a mail list: mark read, remove, select all.
	/// </summary>
	public const int Header = 0;
}
