namespace Server
{
	/// <summary>
	/// Kind of an incoming socket event; every event raised through ProcessMessage is a message.
	/// </summary>
	public enum SocketEventType
	{
		Message
	}
}
