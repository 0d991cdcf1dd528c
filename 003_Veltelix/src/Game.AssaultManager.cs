public partial class Game
{
	public AssaultManager AssaultManager { get; private set; }

	/// <summary>
	/// Implemented partial method, so calls to it are not removed.
	/// </summary>
	partial void CreateAssaultManager()
	{
		AssaultManager = new AssaultManager();
	}
}
