namespace Server
{
	public class QuestPlugin : BasePlugin
	{
		#region Constructors
		public QuestPlugin(ServerController server)
		{
		}
		#endregion
	}
}
