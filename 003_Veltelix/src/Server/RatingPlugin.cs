namespace Server
{
	public class RatingPlugin : BasePlugin
	{
		#region Constructors
		public RatingPlugin(ServerController server)
		{
		}
		#endregion
	}
}
