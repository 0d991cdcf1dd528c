namespace Server
{
	/// <summary>
	/// Created by ServerController; nothing in the client calls it yet, so it registers no listener.
	/// </summary>
	public class RatingPlugin : BasePlugin
	{
		#region Constructors
		public RatingPlugin(ServerController server)
		{
		}
		#endregion
	}
}
