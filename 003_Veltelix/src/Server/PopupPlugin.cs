namespace Server
{
	public class PopupPlugin : BasePlugin
	{
		#region Constructors
		public PopupPlugin(ServerController server)
		{
		}
		#endregion
	}
}
