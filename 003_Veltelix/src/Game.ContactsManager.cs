public partial class Game
{
	/// <summary>
	/// Private setter: code outside Game reads this manager but cannot set it.
	/// </summary>
	public ContactsManager ContactsManager { get; private set; }

	partial void CreateContactsManager()
	{
		ContactsManager = new ContactsManager();
	}
}
