namespace Server
{
	public class CityPlugin : BasePlugin
	{
		#region Constructors
		public CityPlugin(ServerController server)
		{
		}
		#endregion
	}
}
