public partial class Game
{
	public NewsManager NewsManager { get; private set; }

	/// <summary>
	/// What the news manager last learned about read and unread news.
	/// </summary>
	public NewsStatusData NewsStatusData { get; set; }

	partial void CreateNewsManager()
	{
		NewsManager = new NewsManager();
	}
}
