public partial class Game
{
	/// <summary>
	/// Public read, private write: callers outside Game cannot set it.
	/// </summary>
	public BankManager BankManager { get; private set; }

	partial void CreateBankManager()
	{
		BankManager = new BankManager();
	}
}
