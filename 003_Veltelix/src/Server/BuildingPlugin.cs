namespace Server
{
	public class BuildingPlugin : BasePlugin
	{
		#region Constructors
		public BuildingPlugin(ServerController server)
		{
		}
		#endregion
	}
}
