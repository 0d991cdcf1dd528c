/// <summary>
/// Slides the throne battle button in when that popup event fires and holds it for three seconds.
/// </summary>
public class LeftPanelThroneBattleButtonAnimation : LeftPanelButtonAnimationBase
{
    protected override float ShowTime
    {
        get { return 3f; }
    }

    protected override void SubscribeToPopuped()
    {
        Ngui.gui.LeftPanel.ThroneBattlePopuped += PopupedHandler;
    }
}
