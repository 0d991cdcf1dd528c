/*
 * Builds the info tab of a throne battle competition and rebuilds its scroll content whenever
 * presents, status or throne winners change. CreateControls first checks that the user still has
 * the competition for the "timerId" entry, then subscribes to three manager events, lays out
 * spacing, the elapsed-time control and a scroll, and calls UpdateView. UpdateView clears the
 * scroll and refills it in a fixed order. Clean removes the same three subscriptions, so each
 * CreateControls must be matched by a Clean.
 */
using Data;

public class ThroneBattleCompetitionInfoTab : DynamicControl {

    protected Scroll _scroll;

    /// <summary>
    /// Optional block tied to the scroll content; CleanScroll calls its Clean and nulls it before
    /// every rebuild.
    /// </summary>
    protected DynamicControl _mainInfoBlock;

    /// <summary>
    /// Created by CreateElapsedControl and refreshed on each UpdateView, so CreateElapsedControl
    /// must run before the first UpdateView.
    /// </summary>
    private CompetitionTimeEllapsedControl _competitionTimeEllapsedControl;

    public ThroneBattleCompetitionInfoTab() : base("EmptyControlWithBackground") {
    }

    public override void Clean() {
        base.Clean();
        CoreBase.Game.CompetitionsManager.UpdatePresents -= CompetitionPresentsUpdateHandler;
        CoreBase.Game.CompetitionsManager.UpdateStatus -= CompetitionStatusUpdateHandler;
        CoreBase.Game.KingdomManager.ThroneWinnersChanged -= ThroneWinnersChangedHandler;
    }

    protected override void CreateControls() {
        base.CreateControls();
        IsFlexibleHeight = (IsFlexibleWidth = true);
        int b = this.Data.Get<int>("timerId");
        // If the competition for this timer is gone from the user's list, the tab redirects to the
        // events list and subscribes to nothing.
        if (!CoreBase.Game.User.Competitions.ContainsKey(b)) {
            PanelManager.OpenEventsListPanel();
            return;
        }
        // Subscribed before the first build so that later changes trigger UpdateView; Clean
        // removes these exact handlers.
        CoreBase.Game.CompetitionsManager.UpdatePresents += CompetitionPresentsUpdateHandler;
        CoreBase.Game.CompetitionsManager.UpdateStatus += CompetitionStatusUpdateHandler;
        CoreBase.Game.KingdomManager.ThroneWinnersChanged += ThroneWinnersChangedHandler;
        TopBorder();
        AddBorderSpacing();
        CreateElapsedControl();
        AddSpacingBeforeScroll();
        // The scroll must exist before UpdateView, which puts every content control into it.
        _scroll = this.AddChild<Scroll>();
        AddBorderSpacing();
        UpdateView();
    }

    private void UpdateView() {
        CompetitionData a = this.Data.Get<CompetitionData>("competitionDataDetails");
        if (a == null || CoreBase.Game == null || CoreBase.Game.User == null) {
            return;
        }
        CompetitionData b;
        // The details entry supplies only the TimerId; the live copy from the user's competitions
        // decides the status checks, and if that copy is missing the tab falls back to the events
        // list.
        CoreBase.Game.User.Competitions.TryGetValue(a.TimerId, out b);
        if (b == null) {
            PanelManager.OpenEventsListPanel();
            return;
        }
        // Saves the scroll position and locks updates around the rebuild, so the user keeps their
        // place and the refill is applied in one pass; save and restore use the same key.
        _scroll.SavePosition(string.Empty);
        LockUpdate(true);
        _competitionTimeEllapsedControl.UpdateView();
        CleanScroll();
        AddImageControl();
        AddScrollSpacing();
        // The important description appears only while the status is Ongoing or Apply.
        if (b.CompetitionStatus == Braredex.Vikings.Server.API.Dictionary.CompetitionStatus.Ongoing || b.CompetitionStatus == Braredex.Vikings.Server.API.Dictionary.CompetitionStatus.Apply) {
            AddImportantDescriptionControl();
        }
        AddScrollSpacing();
        AddDescriptionControl();
        AddScrollSpacing();
        AddTeleportationControls();
        AddScrollSpacing();
        AddThroneStateControl();
        AddScrollSpacing();
        AddAwards();
        AddScrollSpacing();
        _scroll.RestorePosition(string.Empty);
        LockUpdate(false);
    }

    protected virtual void TopBorder() {
    }

    protected virtual void AddBorderSpacing() {
        this.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(16));
    }

    private void AddSpacingBeforeScroll() {
        this.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(7));
    }

    protected virtual void AddScrollSpacing() {
        _scroll.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(4));
    }

    protected virtual void CreateElapsedControl() {
        _competitionTimeEllapsedControl = this.AddChild<CompetitionTimeEllapsedControl>();
    }

    private void AddImageControl() {
        _scroll.AddChild<ThroneBattleCompetitionImageControl>(IoCSetup.Resolve<ThroneBattleCompetitionImageControl>());
    }

    private void AddImportantDescriptionControl() {
        _scroll.AddChild<ThroneBattleImportantDescriptionControl>();
    }

    private void AddDescriptionControl() {
        _scroll.AddChild<ThroneBattleDescriptionControl>();
    }

    private void AddTeleportationControls() {
        // Adds at most one block and reads the "competitionData" entry, not the live copy
        // UpdateView fetched. With no alliance it adds the alliance description. Otherwise,
        // unclaimed presents before completion add the bonus items block. Otherwise the
        // move-to-kingdom control is added if the current city is outside the throne kingdom.
        CompetitionData a = this.Data.Get<CompetitionData>("competitionData");
        if (!CoreBase.Game.User.HasAlliance()) {
            _scroll.AddChild(new CompetitionAllianceDescriptionControl(a.CompetitionsType, false, "Competitions/CompetitionAllianceDescriptionControl"));
            return;
        }
        // Relies on the enum order: every status ordered before Completed counts as still running
        // here.
        if (a.CompetitionStatus < Braredex.Vikings.Server.API.Dictionary.CompetitionStatus.Completed && !a.ReceivedPresents && a.Presents.Count > 0) {
            _scroll.AddChild<KingdomsCompetitionBonusItemsBlock>(IoCSetup.Resolve<KingdomsCompetitionBonusItemsBlock>(a));
            return;
        }
        CityData c = CoreBase.Game.User.CurrentCity;
        if (!DataHelper.IsThroneKingdom(c.KingdomId)) {
            _scroll.AddChild<ThroneBattleMoveToKingdomControl>();
        }
    }

    private void AddThroneStateControl() {
        _scroll.AddChild<ThroneBattleStateControl>();
    }

    private void AddAwards() {
        _scroll.AddChild<ThroneBattleAwardListControl>();
    }

    /// <summary>
    /// Virtual so subclasses can clear extra content; the base releases _mainInfoBlock first and
    /// then removes all scroll children.
    /// </summary>
    protected virtual void CleanScroll() {
        if (_mainInfoBlock != null) {
            _mainInfoBlock.Clean();
            _mainInfoBlock = null;
        }
        _scroll.CleanChilds();
    }

    /// <summary>
    /// All three handlers ignore their arguments and rebuild the whole view.
    /// </summary>
    private void CompetitionPresentsUpdateHandler(CompetitionData competitionData) {
        UpdateView();
    }

    private void CompetitionStatusUpdateHandler(CompetitionData competitionData) {
        UpdateView();
    }

    private void ThroneWinnersChangedHandler() {
        UpdateView();
    }
}
