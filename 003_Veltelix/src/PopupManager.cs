using Server;

/// <summary>
/// Hands on the server's notification pop-ups, read into PopupEventData.
/// </summary>
public class PopupManager : BaseManager
{
	public PopupManager()
	{
		CoreBase.Server.Popup.NotifyReceived += NotifyReceivedHandler;
	}

	public event ParameterHandler<PopupEventData> Popup;

	void NotifyReceivedHandler(SocketEventData data)
	{
		var popup = new PopupEventData(data);
		if (Popup != null)
			Popup(popup);
	}
}
