/*
 * Shows the emperor throne location and keeps it current. Initialize builds a caption, a
 * background with a status control, then blocks and buttons chosen by the throne's wonder state,
 * and finally subscribes to location, alliance, competition and throne-winner changes. Any of
 * those events rebuilds the whole content through ResetInfo, guarded by _canReset, while a
 * location change to a different type closes all panels and reopens through ThroneLocationManager.
 * Clean drops the four subscriptions.
 */
using System;
using EZData;
using World.Buttons;

public class ThroneLocationDialog : CompactDialog
{
    private DynamicControl _bg;
    /// <summary>
    /// False while ResetInfo rebuilds, so events raised during the rebuild don't start a nested
    /// one; CreateControls sets it true before the first build.
    /// </summary>
    private bool _canReset;

    public ThroneLocationDialog()
        : base("EmptyDialogWithShading")
    {
    }

    public override void Clean()
    {
        if (Data != null)
        {
            Data.WorldLocationChanged -= WorldLocationChangedHandler;
        }
        CoreBase.Game.AllianceManager.AllianceChanged -= AllianceChangedHandler;
        CoreBase.Game.CompetitionsManager.Changed -= CompetitionChangedHandler;
        CoreBase.Game.KingdomManager.ThroneWinnersChanged -= ThroneWinnersChangedHandler;

        base.Clean();
    }

    protected virtual void TopSpacing()
    {
        AddCompactControl(_bg.AddChild(new VBorderSpacingControl(21)));
    }

    protected virtual void BottomSpacing()
    {
        AddCompactControl(_bg.AddChild(new VBorderSpacingControl(20)));
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        _canReset = true;
        Initialize();
    }
    
    private void Initialize()
    {
        var location = Data.WorldLocation;

        AddCompactControl(AddChild(IoCSetup.Resolve<LocationCaptionControl>(Language.Locations.Name[(int)Braredex.Vikings.Server.API.Dictionary.LocationType.Emperor_Throne].Value, 
            Data.WorldLocation.IsMyKingdom)));

        _bg = AddChild(new WorldBackgroundControl());
        TopSpacing();
        AddCompactControl(_bg.AddChild(IoCSetup.Resolve<ThroneStatusControl>()));
        // Only three states are handled; any other leaves the background with just the status
        // control and spacing.
        switch (Data.WorldLocation.Data.WonderState)
        {
            case Braredex.Vikings.Server.API.Dictionary.WonderLocationState.Free:
                AddCompactControl(_bg.AddChild(IoCSetup.Resolve<ThroneFreeBlock>()));
                AddButtons(
                    new WorldAttackButtonBlock(location.IsMyKingdom),
                    new WorldAssaultButtonBlock(location.IsMyKingdom));
                AddThroneBattleTimer();
            break;
            case Braredex.Vikings.Server.API.Dictionary.WonderLocationState.CapturedBeforeCooldown:
                // A captured throne with a known user shows that user; the current user as holder
                // also gets the captured time and a transfer button, others only reinforce. With
                // no user set, enemy capture is shown with attack, spy and assault.
                var capturedWithCooldown = Data.WorldLocation.Data;
                if (capturedWithCooldown.User != null)
                {
                    AddCompactControl(_bg.AddChild(IoCSetup.Resolve<WorldUserInfoBlock>()));

                    var user = CoreBase.Game.User;
                    if (capturedWithCooldown.User.Id == user.Id)
                    {
                        AddCompactControl(_bg.AddChild(IoCSetup.Resolve<ThroneCapturedTimeBlock>()));
                        AddButtons(
                            new WorldTransferThroneButtonBlock(true),
                            new WorldReinforceButtonBlock(location.IsMyKingdom));
                    }
                    else
                    {
                        AddButtons(
                            new WorldReinforceButtonBlock(location.IsMyKingdom));
                    }
                }
                else
                {
                    AddCompactControl(_bg.AddChild(IoCSetup.Resolve<ThroneEnemyCapturedBlock>()));
                    AddButtons(
                        new WorldAttackButtonBlock(location.IsMyKingdom),
                        new WorldSpyButtonBlock(location.IsMyKingdom),
                        new WorldAssaultButtonBlock(location.IsMyKingdom));
                }
                AddThroneBattleTimer();
                break;
            case Braredex.Vikings.Server.API.Dictionary.WonderLocationState.CapturedAfterCooldown:
                // After cooldown the current winner for this point is looked up; a missing winners
                // list or no winner simply omits the info block, and only a close button is
                // offered, with no battle timer.
                var winner = CoreBase.Game.KingdomManager.ThroneWinners?.FindCurrentWinner(Data.WorldLocationPoint);
                if (winner != null)
                {
                    AddCompactControl(_bg.AddChild(IoCSetup.Resolve<ThroneWinnerUserInfoBlock>(winner)));
                }
                AddButtons(
                    new World.Buttons.WorldCloseButtonBlock(true));
                break;
        }

        BottomSpacing();

        // Subscriptions come last and are removed in ResetInfo before Initialize runs again, so a
        // rebuild never leaves duplicate handlers.
        Data.WorldLocationChanged += WorldLocationChangedHandler;
        CoreBase.Game.AllianceManager.AllianceChanged += AllianceChangedHandler;
        CoreBase.Game.CompetitionsManager.Changed += CompetitionChangedHandler;
        CoreBase.Game.KingdomManager.ThroneWinnersChanged += ThroneWinnersChangedHandler;
    }

    private void ResetInfo()
    {
        _canReset = false;
        
        if (Data != null)
        {
            Data.WorldLocationChanged -= WorldLocationChangedHandler;
        }
        CoreBase.Game.AllianceManager.AllianceChanged -= AllianceChangedHandler;
        CoreBase.Game.CompetitionsManager.Changed -= CompetitionChangedHandler;
        CoreBase.Game.KingdomManager.ThroneWinnersChanged -= ThroneWinnersChangedHandler;
        
        // Updates are locked while children and the compact list are torn down and rebuilt, and
        // released only after Initialize finishes.
        LockUpdate(true);
        
        CleanChilds();
        ClearCompactList();
        Initialize();
        
        LockUpdate(false);
        _canReset = true;
    }

    private void AllianceChangedHandler(UpdateTypes type)
    {
        if (!_canReset)
        {
            return;
        }
        
        ResetInfo();
    }
    
    private void WorldLocationChangedHandler(Data.WorldLocationData prev, Data.WorldLocationData next)
    {
        // Changes for points without data or outside the throne kingdom are ignored.
        if (next.Data == null || !DataHelper.IsThroneKingdom(next.Point))
        {
            return;
        }
        if (!_canReset)
        {
            return;
        }
        
        // Same location type rebuilds in place; a type change, or no previous data, closes every
        // panel and lets ThroneLocationManager pick the dialog for the new location.
        if (prev.Data != null && prev.Data.Type == next.Data.Type)
        {
            ResetInfo();
            return;
        }
        
        PanelManager.CloseAll(true);
        ThroneLocationManager.ShowDialog(next);
    }
    
    private void CompetitionChangedHandler()
    {
        if (!_canReset)
        {
            return;
        }
        
        ResetInfo();
    }
    
    private void ThroneWinnersChangedHandler()
    {
        if (!_canReset)
        {
            return;
        }
        
        ResetInfo();
    }

    protected virtual void AddThroneBattleTimer()
    {
        // The battle timer, with its 5 and 10 spacings, appears only while the throne kingdom is
        // accessible.
        if (CoreBase.Game.CompetitionsManager.IsThroneKingdomAccesible)
        {
            AddCompactControl(_bg.AddChild(new VBorderSpacingControl(5)));
            AddCompactControl(_bg.AddChild(IoCSetup.Resolve<ThroneCompetitionTimeEllapsedControl>()));
            AddCompactControl(_bg.AddChild(new VBorderSpacingControl(10)));
        }
    }

    protected virtual void AddButtons(params WorldActionButtonBlock[] buttons)
    {
        // Buttons go two per centered row: an even index starts a new layout, so three buttons
        // give rows [0,1] and [2], and an empty call adds no row.
        HorizontalLayout layout = null;
        for (var i = 0; i < buttons.Length; i++)
        {
            if (i % 2 == 0)
            {
                layout = AddCompactControl(_bg.AddChild(new HorizontalLayout(HorizontalAnchor.Center, "LayoutControl"))) as HorizontalLayout;
            }
            layout.AddChild(buttons[i]);
        }
    }
}
