namespace Server
{
	public class MailPlugin : BasePlugin
	{
		#region Constructors
		public MailPlugin(ServerController server)
		{
		}
		#endregion
	}
}
