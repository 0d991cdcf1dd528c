public partial class CoreBase
{
	public static GuiManager GuiManager { get; private set; }

	/// <summary>
	/// Called once by CoreBase.Awake, after CreateServer and CreateGame have run.
	/// </summary>
	partial void CreateGuiManager()
	{
		GuiManager = new GuiManager();
	}
}
