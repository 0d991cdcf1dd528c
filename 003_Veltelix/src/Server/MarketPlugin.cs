namespace Server
{
	/// <summary>
	/// Created by ServerController; nothing in the client calls it yet, so it registers no listener.
	/// </summary>
	public class MarketPlugin : BasePlugin
	{
		#region Constructors
		public MarketPlugin(ServerController server)
		{
		}
		#endregion
	}
}
