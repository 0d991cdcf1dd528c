namespace Server
{
	public class MatPlugin : BasePlugin
	{
		#region Constructors
		public MatPlugin(ServerController server)
		{
		}
		#endregion
	}
}
