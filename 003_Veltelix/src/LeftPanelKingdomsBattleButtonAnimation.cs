/// <summary>
/// Slides the kingdoms battle button in when that popup event fires and holds it for three seconds.
/// </summary>
public class LeftPanelKingdomsBattleButtonAnimation : LeftPanelButtonAnimationBase
{
    protected override float ShowTime
    {
        get { return 3f; }
    }

    protected override void SubscribeToPopuped()
    {
        Ngui.gui.LeftPanel.KingdomsBattlePopuped += PopupedHandler;
    }
}
