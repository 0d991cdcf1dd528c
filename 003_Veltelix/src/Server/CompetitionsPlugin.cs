namespace Server
{
	public class CompetitionsPlugin : BasePlugin
	{
		#region Constructors
		public CompetitionsPlugin(ServerController server)
		{
		}
		#endregion
	}
}
