namespace Server
{
	public class ContactPlugin : BasePlugin
	{
		#region Constructors
		public ContactPlugin(ServerController server)
		{
		}
		#endregion
	}
}
