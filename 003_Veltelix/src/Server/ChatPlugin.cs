namespace Server
{
	public class ChatPlugin : BasePlugin
	{
		#region Constructors
		public ChatPlugin(ServerController server)
		{
		}
		#endregion
	}
}
