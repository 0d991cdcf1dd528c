namespace Server
{
	/// <summary>
	/// Created by ServerController; nothing in the client calls it yet, so it registers no listener.
	/// </summary>
	public class ChatPlugin : BasePlugin
	{
		#region Constructors
		public ChatPlugin(ServerController server)
		{
		}
		#endregion
	}
}
