namespace Server
{
	public class PushNotificationPlugin : BasePlugin
	{
		#region Constructors
		public PushNotificationPlugin(ServerController server)
		{
		}
		#endregion
	}
}
