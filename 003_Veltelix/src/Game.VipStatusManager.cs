public partial class Game
{
	/// <summary>
	/// Set by CreateVipStatusManager, which CreateManagers calls after the contacts manager.
	/// </summary>
	public VipStatusManager VipStatusManager { get; private set; }

	partial void CreateVipStatusManager()
	{
		VipStatusManager = new VipStatusManager();
	}
}
