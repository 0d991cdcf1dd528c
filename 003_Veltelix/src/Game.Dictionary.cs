public partial class Game
{
	/// <summary>
	/// The game dictionary; the login is refused while it is null.
	/// </summary>
	public DictionaryInfo.Dictionary Dictionary { get; set; }
}
