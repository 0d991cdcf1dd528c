namespace Data
{
	/// <summary>
	/// The server's answer to linking a Facebook account; which event carries it tells the
	/// outcome.
	/// </summary>
	public class FacebookEventData
	{
		public FacebookEventData(Server.SocketEventData data)
		{
			Data = data.Data;
		}

		public SimpleJson.JSONNode Data { get; private set; }
	}
}
