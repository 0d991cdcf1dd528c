/*
 * Lists the mail's significant battles as DefenceSummaryMailBattleBlock rows under a header block,
 * with at most one row expanded at a time. Every row's toggle event comes to one handler.
 * Expanding a row collapses all rows, expands the chosen one and, one frame later, scrolls so that
 * the row's top lines up with the top of the scroll view. The delayed scroll is registered under
 * WaitName, so the next toggle or Clean cancels it.
 */
using System.Collections.Generic;
using UnityEngine;

public class DefenceSummaryMailBattlesBlock : DefenceSummaryBlock
{
    /// <summary>
    /// This shared key lets both Clean and a later toggle cancel a scroll that is still waiting.
    /// </summary>
    private const string WaitName = "DefenceSummaryMailBattlesBlock:OnToggle";

    private readonly List<DefenceSummaryMailBattleBlock> _battleBlocks = new List<DefenceSummaryMailBattleBlock>();

    public DefenceSummaryMailBattlesBlock()
        : base("DefenceSummaryMailBattlesBlock", false)
    {
    }

    public override void Clean()
    {
        base.Clean();

        Helper.StopWait(WaitName);
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        this.AddChild<DynamicControl>(new DynamicControl("Mail/Report/Block/DefenceSummary/DefenceSummaryMailBattlesHeaderBlock"));

        foreach (var battle in Mail.DefenceSummary.SignificantBattles)
        {
            var battleBlock = this.AddChild<DefenceSummaryMailBattleBlock>(new DefenceSummaryMailBattleBlock(battle));
            _battleBlocks.Add(battleBlock);

            battleBlock.OnToggleClicked += OnToggleClickedHandler;
        }
    }

    private void OnToggleClickedHandler(DefenceSummaryMailBattleBlock block)
    {
        var scroll = ParentScroll;
        // Without a parent scroll view, toggles are ignored and no row changes state.
        if (scroll == null) { return; }

        Helper.StopWait(WaitName);

        // Tapping the expanded row just collapses it, with no scroll.
        if (block.Extended)
        {
            block.Extended = false;
        }
        else
        {
            foreach (var battleBlock in _battleBlocks) { battleBlock.Extended = false; }

            block.Extended = true;

            // The measurement runs one frame later, after the new child rows exist; the callback
            // stops if the row was collapsed or is being cleaned up in the meantime.
            Helper.Wait1Frame(() =>
            {
                if (!block.Extended || block.IsPanelCleaning) { return; }

                LockUpdate(lockIt: true);

                var control = block.UIWidget;
                var panel = scroll.UIListBox;

                var worldPointInViewport = Ngui.Camera.WorldToViewportPoint(panel.worldCorners[1]);
                // This is the list box's top edge in panel units: the viewport y minus one, times
                // the screen height, divided by the panel scale.
                var newFrameTopLine = Screen.height * (worldPointInViewport.y - 1) / PanelManager.Instance.Scale;

                var controlPoint = PanelManager.Instance.PanelsRoot.InverseTransformPoint(control.transform.position);
                var controlTop = controlPoint.y + panel.ScrollAbsolutePosition;

                // offset is how far the content must scroll to bring the row's top onto that line;
                // the target is clamped to 0..MaxScrollPosition.
                var offset = (int)(newFrameTopLine - controlTop);

                LockUpdate(lockIt: false);
                panel.ScrollToPosition(Mathf.Clamp(panel.ScrollAbsolutePosition + offset, 0, panel.MaxScrollPosition));
            }, WaitName);
        }

        // This runs after both collapse and expand, so the scroll view picks up the changed
        // content height straight away.
        scroll.Update();
    }
}
