/*
 * Shows one battle report inside a mail dialog. CreateControls stacks spacing, a scroll area and a
 * navigation block, stores the report in Data under "mail", then has PanelManager render it into
 * the scroll. Prev and next clicks are passed on to the base dialog's events.
 */
using Data;
using UnityEngine;

public class AllianceBattleMailDetails : MailDialog
{
    Scroll _scroll;
    ReportMailNavigationBlock _nav;

    readonly ReportMailData _report;

    PanelManager.MailReportResult _mailResult;

    public AllianceBattleMailDetails(ReportMailData report, string prefab = "EmptyControlWithBackgroundAndSpace")
        : base(prefab)
    {
        IsFlexibleWidth = IsFlexibleHeight = true;
        _report = report;
    }

    public override void UpdateNavigation(MailData prev, MailData next)
    {
        // _nav is assigned only in CreateControls, so this must run after it; an arrow is enabled
        // only when a neighbouring mail exists.
        _nav.IsPrevEnabled = prev != null;
        _nav.IsNextEnabled = next != null;
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        AddTopSpacing();

        _scroll = AddChild<Scroll>();

        AddBottomSpacing();

        _nav = AddChild<ReportMailNavigationBlock>();
        _nav.RemoveIsDisabled = true;
        _nav.PrevClicked += PrevClickedHandler;
        _nav.NextClicked += NextClickedHandler;

        Data.Set("mail", _report);

        _mailResult = PanelManager.ShowMailReport(_scroll, _report);
        // With no result, no details handler is attached.
        if (_mailResult == null)
            return;

        _mailResult.DetailsSwitcher.StateChanged += DetailsChangedHandler;
    }

    protected virtual void AddTopSpacing()
    {
        AddChild(new VBorderSpacingControl(14));
    }

    protected virtual void AddBottomSpacing()
    {
        AddChild(new VBottomBorderSpacingControl(12));
    }

    void DetailsChangedHandler(bool visible)
    {
        // The lock is taken and released here only if it was not already held, so an outer lock
        // stays in place.
        var ul = IsUpdateLocked;
        if (!ul)
            LockUpdate(true);
        if (_mailResult != null)
            _mailResult.ToggleDetails();
        if (!ul)
            LockUpdate(false);
    }

    void PrevClickedHandler()
    {
        FirePrevClicked();
    }

    void NextClickedHandler()
    {
        FireNextClicked();
    }
}
