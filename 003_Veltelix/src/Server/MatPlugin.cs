namespace Server
{
	/// <summary>
	/// Created by ServerController; nothing in the client calls it yet, so it registers no listener.
	/// </summary>
	public class MatPlugin : BasePlugin
	{
		#region Constructors
		public MatPlugin(ServerController server)
		{
		}
		#endregion
	}
}
