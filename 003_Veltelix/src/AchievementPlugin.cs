/*
 * Passes the server's ach.upd payload to AchievenentUpdate subscribers as AchievementData. It
 * reports a completed achievement by sending act.ach with the id under "gid".
 */
using SimpleJson;
using Server;

public class AchievementPlugin : Server.BasePlugin
{
	public const string ACHIEVEMENT_UPDATE = "ach.upd";
	public const string ACHIEVEMENT_SUCCESS = "act.ach";

	public event ParameterHandler<AchievementData> AchievenentUpdate;

	public AchievementPlugin(ServerController server)
	{
		server.AddServerEventListener(ACHIEVEMENT_UPDATE, AchievementUpdateHandler);
	}

	public void UpdateAchievement(string achievement)
	{
		Send(RequestBuilder.Build(ACHIEVEMENT_SUCCESS)
			.AddParam("gid", achievement));
	}

	private void AchievementUpdateHandler(SocketEventData data)
	{
		// Without a subscriber, the payload is dropped unparsed.
		if (AchievenentUpdate != null)
		{
			AchievenentUpdate(new AchievementData(data.Data));
		}
	}
}
