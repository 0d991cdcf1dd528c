namespace Server
{
	/// <summary>
	/// Created by ServerController; nothing in the client calls it yet, so it registers no listener.
	/// </summary>
	public class NewsPlugin : BasePlugin
	{
		#region Constructors
		public NewsPlugin(ServerController server)
		{
		}
		#endregion
	}
}
