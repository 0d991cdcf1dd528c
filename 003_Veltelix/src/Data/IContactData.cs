namespace Data
{
	/// <summary>
	/// A player on one of the user's lists (contacts, blacklist), searched by name.
	/// </summary>
	public interface IContactData
	{
		string Name { get; }
	}
}
