/*
 * Shows the quest button on its popup event, keeping the default 10-second hold.
 */
using UnityEngine;

public class LeftPanelQuestButtonAnimation : LeftPanelButtonAnimationBase
{
    protected override void SubscribeToPopuped()
    {
        Ngui.gui.LeftPanel.QuestPopuped += PopupedHandler;
    }
}
