namespace Server
{
	/// <summary>
	/// Client connector for the server's notification pop-ups ("pop.add", whose "t" is a
	/// PopupMessageType); listeners read the fields of their type from the event itself.
	/// </summary>
	public class PopupPlugin : BasePlugin
	{
		#region Commands
		public const string POPUP_ADD = "pop.add";
		#endregion


		#region Constructors
		public PopupPlugin(ServerController server)
		{
			server.AddServerEventListener(POPUP_ADD, PopupAddHandler);
		}
		#endregion


		#region Events
		public event ParameterHandler<SocketEventData> NotifyReceived;
		#endregion


		#region Handlers
		private void PopupAddHandler(SocketEventData data)
		{
			if (NotifyReceived != null)
				NotifyReceived(data);
		}
		#endregion
	}
}
