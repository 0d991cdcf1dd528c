namespace Server
{
	public class MarketPlugin : BasePlugin
	{
		#region Constructors
		public MarketPlugin(ServerController server)
		{
		}
		#endregion
	}
}
