/// <summary>
/// Slides the alliance battle button in when that popup event fires and holds it for three seconds.
/// </summary>
public class LeftPanelAllianceBattleButtonAnimation : LeftPanelButtonAnimationBase
{
    protected override float ShowTime
    {
        get { return 3f; }
    }

    protected override void SubscribeToPopuped()
    {
        Ngui.gui.LeftPanel.AllianceBattlePopuped += PopupedHandler;
    }
}
