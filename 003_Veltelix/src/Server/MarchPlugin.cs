namespace Server
{
	public class MarchPlugin : BasePlugin
	{
		#region Constructors
		public MarchPlugin(ServerController server)
		{
		}
		#endregion
	}
}
