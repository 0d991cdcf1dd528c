namespace Server
{
	/// <summary>
	/// Client connector for the device's push token. TokenUpdated is raised when the server
	/// acknowledges the update.
	/// </summary>
	public class PushNotificationPlugin : BasePlugin
	{
		#region Commands
		public const string UPDATE_TOKEN = "act.pnt";
		#endregion


		#region Constructors
		public PushNotificationPlugin(ServerController server)
		{
			server.AddServerEventListener(UPDATE_TOKEN, TokenUpdatedHandler);
		}
		#endregion


		#region Events
		public event EmptyHandler TokenUpdated;
		#endregion


		#region Methods
		/// <summary>
		/// Sent without waiting, since it runs in the background of the session.
		/// </summary>
		public void UpdateToken(string token, bool enabled)
		{
			Send(RequestBuilder.Build(UPDATE_TOKEN)
				.AddParam("tn", token)
				.AddParam("en", enabled));
		}
		#endregion


		#region Handlers
		private void TokenUpdatedHandler(SocketEventData data)
		{
			if (TokenUpdated != null)
				TokenUpdated();
		}
		#endregion
	}
}
