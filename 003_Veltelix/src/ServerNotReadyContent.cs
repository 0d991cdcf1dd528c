/// <summary>
/// Content shown when the server is not ready; its restart click starts the game again.
/// </summary>
public class ServerNotReadyContent : DynamicControl {
    public ServerNotReadyContent() : base("ErrorDialog/ServerNotReadyContent")
    {
    }

    public virtual void RestartClick()
    {
        CoreBase.Instance.BeginGame();
    }
}
