/// <summary>
/// Control whose only button returns to the previous panel.
/// </summary>
public class WorldCloseButtonBlock : DynamicControl
{
    public WorldCloseButtonBlock() : base("World/KingdomsBattle/WorldCloseButtonBlock")
    {
    }

    public void ButtonClick()
    {
        PanelManager.Back();
    }
}
