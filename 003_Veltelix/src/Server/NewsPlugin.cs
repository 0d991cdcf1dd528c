namespace Server
{
	public class NewsPlugin : BasePlugin
	{
		#region Constructors
		public NewsPlugin(ServerController server)
		{
		}
		#endregion
	}
}
