/*
 * Picks the bank proposal to advertise on the main-screen button and keeps the button's bound
 * state, countdown, visibility and press effect in step with it. It also opens the full presents
 * dialog, either when the button is clicked or automatically. Init subscribes to game start and
 * stop and starts a once-per-second countdown. Game start computes the preferred proposal and then
 * waits for the city to load; bank change and show-proposal events are subscribed only after that
 * load. _prefered is shared by all of these paths and overwritten by each of them, while
 * _prevTriggerOfferId keeps a trigger or regular offer from being auto-shown twice in a row.
 */
using System;
using System.Collections;
using EZData;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using Data;
using UnityEngine;
using Object=System.Object;

public class BankPanelHelper : Control
{
    /// <summary>
    /// Proposal currently advertised, or null when none qualifies; reassigned by detection, by city
    /// load, by the click path and by ShowProposalHandler.
    /// </summary>
    protected ProposalData _prefered;
    /// <summary>
    /// Set just before an automatic show so the statistics event logs an auto pop-up; cleared once
    /// the dialog opens, so a later manual show logs as manual.
    /// </summary>
    private bool _isAutoOpen;

    private readonly Property<bool> _privateIsAnyProposalProperty = new Property<bool>();
    private readonly Property<int> _privateProposalStateProperty = new Property<int>();
    private readonly Property<string> _privateRemainingTimeProperty = new Property<string>();
    private readonly Property<bool> _privateButtonVisibleProperty = new Property<bool>();
    private readonly Property<bool> _privateClickEffectEnabledProperty = new Property<bool>();
    /// <summary>
    /// Product id of the last trigger or regular offer recorded as shown. It starts empty rather
    /// than null because Equals is called on it directly, and being empty makes
    /// InitializeProposalShowing seed it from the user's proposal list.
    /// </summary>
    private string _prevTriggerOfferId = string.Empty;

    public Property<Boolean> IsAnyProposalProperty
    {
        get { return _privateIsAnyProposalProperty; }
    }

    public Boolean IsAnyProposal
    {
        get { return IsAnyProposalProperty.GetValue(); }
        set { IsAnyProposalProperty.SetValue(value); }
    }

    public Property<Int32> ProposalStateProperty
    {
        get { return _privateProposalStateProperty; }
    }

    public Int32 ProposalState
    {
        get { return ProposalStateProperty.GetValue(); }
        set { ProposalStateProperty.SetValue(value); }
    }

    public Property<String> RemainingTimeProperty
    {
        get { return _privateRemainingTimeProperty; }
    }

    public String RemainingTime
    {
        get { return RemainingTimeProperty.GetValue(); }
        set { RemainingTimeProperty.SetValue(value); }
    }

    public Property<Boolean> ButtonVisibleProperty
    {
        get { return _privateButtonVisibleProperty; }
    }

    public Boolean ButtonVisible
    {
        get
        {
            return ButtonVisibleProperty.GetValue();
        }
        set
        {
            CoreBase.Log("ButtonVisible before = {0}", ButtonVisibleProperty.GetValue());
            ButtonVisibleProperty.SetValue(value);
            CoreBase.Log("ButtonVisible after = {0}", ButtonVisibleProperty.GetValue());
        }
    }

    public Property<Boolean> ClickEffectEnabledProperty
    {
        get { return _privateClickEffectEnabledProperty; }
    }

    public Boolean ClickEffectEnabled
    {
        get { return ClickEffectEnabledProperty.GetValue(); }
        set { ClickEffectEnabledProperty.SetValue(value); }
    }

    /// <summary>
    /// Before opening, it re-polls every 3 frames until no tutorial is running, and until prices
    /// are loaded when auto-opening; a manual open does not wait for prices. A null or Regular
    /// preferred proposal opens nothing, and then _isAutoOpen keeps its value.
    /// </summary>
    public void ShowPreferedProduct()
    {
        CoreBase.Log("BankPanelHelper.ShowPreferedProduct: price loaded {0}, isAutoOpen {1}, is  tutorial {2}", 
            InAppBilling.instance.PriceLoaded, _isAutoOpen, TutorialManager.Instance.IsTutorialActive);
        if (!InAppBilling.instance.PriceLoaded && _isAutoOpen)
        {
            Helper.WaitFrame(3, ShowPreferedProduct);
            return;
        }

        if (TutorialManager.Instance.IsTutorialActive)
        {
            Helper.WaitFrame(3, ShowPreferedProduct);
            return;
        }
        

        if (_prefered == null || _prefered.Type == ProposalType.Regular)
            return;

        
        BillingStatistics.DepositTriggerEvent( _isAutoOpen 
            ? TriggerType.AutoDepositPopUp 
            : TriggerType.ManualDepositPopUp, new string[0], _prefered.ProposalId);
        
        _isAutoOpen = false;
        

        var data = new PanelData();
        data.Set("caption", Language.Bank_Dialog.Connected_Win_Name_Items);
        data.Set("proposal", _prefered);
        PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<BankFullPresentsListDialog>(), data);
        SoundManager.Instance.PlaySoundByName("share");
    }

    /// <summary>
    /// Returns only for a Regular preferred proposal. It sends the statistics event with proposal
    /// id 0, then recomputes _prefered, so the dialog gets the current best proposal rather than
    /// the one cached at the last detection.
    /// </summary>
    public void ShowPreferedProductClick()
    {
        if (_prefered != null && _prefered.Type == ProposalType.Regular)
            return;

        BillingStatistics.DepositTriggerEvent(_isAutoOpen 
            ? TriggerType.AutoDepositPopUp 
            : TriggerType.ManualDepositPopUp, new string[0], 0);
        
        _isAutoOpen = false;
        UpdateNewSortPreferedProduct();

        var data = new PanelData();
        data.Set("caption", Language.Bank_Dialog.Connected_Win_Name_Items);
        data.Set("proposal", _prefered);
        PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<BankFullPresentsListDialog>(), data);
        SoundManager.Instance.PlaySoundByName("share");
    }

    private void UpdateNewSortPreferedProduct()
    {
        _prefered = GetPreferedNewSortProduct();
    }

    public void ShowBankWindowWithoutRegular()
    {
        PanelManager.OpenBank(0, true);
    }

    public void ShowBankWindowWithoutRegularSpecial()
    {
        PanelManager.OpenBankWithoutTrigger(0, true);
    }

    public void PressStart()
    {
        ClickEffectEnabled = true;
    }

    public void PressEnd()
    {
        ClickEffectEnabled = false;
    }

    /// <summary>
    /// The countdown coroutine runs on PanelManager.Instance and is not stopped on game stop; it
    /// does nothing while _prefered is null or ProposalState is 0.
    /// </summary>
    public override void Init()
    {
        base.Init();
        CoreBase.Game.GameStarted += GameIsStartedHandler;
        CoreBase.Game.GameStopped += GameStoppedHandler;
        PanelManager.Instance.StartCoroutine(UpdateCoroutine());
    }

    /// <summary>
    /// The button is hidden when the game is not started, or when the view is none of: the city
    /// outside building mode, the alliance city outside building mode, or the world map. Otherwise
    /// it shows only while ProposalState is above 0.
    /// </summary>
    public virtual void UpdateVisibleState()
    {
        bool IsHidden = !CoreBase.Game.IsStarted
                        || (!(ViewSwitcher.Instance.CurrentViewType == GUILocationType.City && !CoreBase.Game.BuildingManager.IsBuildingMode)
                            && !(ViewSwitcher.Instance.CurrentViewType == GUILocationType.AllianceCity && !CoreBase.Game.AllianceCityBuildingManager.IsBuildingMode)
                            && !(ViewSwitcher.Instance.CurrentViewType == GUILocationType.World));

        ButtonVisible = !IsHidden && ProposalState > 0;

        Ngui.gui.Common.UpdateRightTopButtons();
    }

    /// <summary>
    /// Maps the preferred type to ProposalState: RegularOffer and TriggerOffer give 3,
    /// TimeLimitedOffer 2, StaticOffer 1, and null or any other type 0. State 3 turns on both
    /// trigger indicators, and state 0 turns on none.
    /// </summary>
    private void DetectPreferedProduct()
    {
        _prefered = GetPreferedNewSortProduct();
        if (_prefered != null)
            CoreBase.LogVerbose("BankPanelHelper.Prefered: pid={3}, productId={4}, type={0}, money={1}, additionalMoney={2}, remainingTime={5}",
                       _prefered.Type, _prefered.Money, _prefered.AdditionalMoney, _prefered.ProposalId, _prefered.ProductId, _prefered.RemainingTime);
        else
            CoreBase.LogVerbose("BankPanelHelper.Prefered: No prefered");

        if (_prefered == null)
            ProposalState = 0;
        else if (_prefered.Type == ProposalType.RegularOffer)
            ProposalState = 3;
        else if (_prefered.Type == ProposalType.TriggerOffer)
            ProposalState = 3;
        else if (_prefered.Type == ProposalType.TimeLimitedOffer)
            ProposalState = 2;
        else if (_prefered.Type == ProposalType.StaticOffer)
            ProposalState = 1;
        else ProposalState = 0;

        Ngui.gui.Common.PackageOffer.SetActive(ProposalState == 1);
        Ngui.gui.Common.SpecialOffer.SetActive(ProposalState == 2);
        Ngui.gui.Common.EventTriggerOffer.SetActive(ProposalState == 3);
        Ngui.gui.Common.TriggerOffer.SetActive(ProposalState == 3);

        // The countdown coroutine skips state 0, so the generic offer caption is set here instead.
        if (ProposalState == 0)
            RemainingTime = Language.Bank_Dialog.Offer;

        IsAnyProposal = false;
        UpdateVisibleState();
    }

    /// <summary>
    /// Reads the head of the sorted list whenever the user owns any proposal, so that list must
    /// have an entry then. A time-limited or static head loses to the first trigger or regular
    /// offer in the user's unsorted list. Otherwise the first non-Regular sorted entry wins.
    /// Example: sorted [StaticOffer, TriggerOffer] returns the TriggerOffer; [Regular,
    /// TimeLimitedOffer] returns the TimeLimitedOffer.
    /// </summary>
    private ProposalData GetPreferedNewSortProduct()
    {
        ProposalData pdata = CoreBase.Game.User.Proposals.Count > 0
            ? CoreBase.Game.BankManager.NewSortedProposals[0]
            : null;

        if (pdata == null)
            return null;

        //if time-limited sales is regular - skip if we have regular sales
        if (pdata.Type == ProposalType.TimeLimitedOffer || pdata.Type == ProposalType.StaticOffer)
            for (int i = 0; i < CoreBase.Game.User.Proposals.Count; i++)
            {
                ProposalData proposal = CoreBase.Game.User.Proposals[i];
                if (proposal.Type == ProposalType.TriggerOffer ||
                    proposal.Type == ProposalType.RegularOffer)
                    return proposal;
            }

        return GetNonRegularPreferedProposal();
    }

    /// <summary>
    /// Returns null when every sorted proposal is Regular or the list is empty.
    /// </summary>
    private ProposalData GetNonRegularPreferedProposal()
    {
        for(int i = 0; i < CoreBase.Game.BankManager.NewSortedProposals.Count; i++)
        {
            var proposalData = CoreBase.Game.BankManager.NewSortedProposals[i];
            if(proposalData.Type != ProposalType.Regular)
            {
                return proposalData;
            }
        }

        return null;
    }

    /// <summary>
    /// Auto-shows a trigger or regular offer once per product id and ignores other types. Removing
    /// the PanelAllClosed handler first keeps at most one subscription across repeated calls. While
    /// panels are open, the show is deferred to PanelAllClosedHandler.
    /// </summary>
    private void InitializeProposalShowing()
    {
        CoreBase.Log("BankPanelHelper.InitializeProposalShowing: _prefered {0},  type {1}, panel count {2}, prevOfferId {3}, offerId {4}", 
            _prefered != null, _prefered != null ? _prefered.Type : 0, PanelManager.Instance.PanelCount, _prevTriggerOfferId, 
            _prefered != null ? _prefered.ProductId : "<none>");
        PanelManager.Instance.PanelAllClosed -= PanelAllClosedHandler;

        if (_prefered != null)
        {
            if (_prefered.Type == ProposalType.TriggerOffer || _prefered.Type == ProposalType.RegularOffer)
            {
                if (!_prevTriggerOfferId.Equals(_prefered.ProductId))
                {
                    if (PanelManager.Instance.PanelCount == 0)
                    {
                        // On the first auto-show this records the first regular or trigger offer
                        // in the user's list, which may differ from _prefered; later shows record
                        // _prefered's id.
                        if (string.IsNullOrEmpty(_prevTriggerOfferId))
                        {
                            for (int i = 0; i < CoreBase.Game.User.Proposals.Count; i++)
                            {
                                ProposalData proposal = CoreBase.Game.User.Proposals[i];
                                if (proposal.Type == ProposalType.RegularOffer ||
                                    proposal.Type == ProposalType.TriggerOffer)
                                {
                                    _prevTriggerOfferId = proposal.ProductId;
                                    break;
                                }
                            }
                        }
                        else
                        {
                            _prevTriggerOfferId = _prefered.ProductId;
                        }
                        
                        _isAutoOpen = true;
                        ShowPreferedProduct();
                    }
                    else
                    {
                        PanelManager.Instance.PanelAllClosed += PanelAllClosedHandler;
                    }
                }
            }
        }
    }

    private void GameIsStartedHandler()
    {
        DetectPreferedProduct();
        CityView_v2.Instance.CityLoaded += CityLoadedHandler;
    }

    private void GameStoppedHandler()
    {
        CityView_v2.Instance.CityLoaded -= CityLoadedHandler;
        CoreBase.Game.BankManager.Changed -= BankChangedHandler;
        CoreBase.Game.BankManager.ShowProposal -= ShowProposalHandler;
        PanelManager.Instance.PanelAllClosed -= PanelAllClosedHandler;
    }

    /// <summary>
    /// Runs once, because it unsubscribes itself. A RegularOffer found here is marked as seen, so
    /// later bank changes don't auto-show it. It may still be shown now, if the forced tutorial is
    /// finished, no panel is open and the game is not in fast mode. Bank events are subscribed only
    /// after this, so they are ignored until the city has loaded.
    /// </summary>
    private void CityLoadedHandler()
    {
        CityView_v2.Instance.CityLoaded -= CityLoadedHandler;
        UpdateNewSortPreferedProduct();
            if (_prefered != null)
            {
                if (_prefered.Type == ProposalType.RegularOffer)
                {
                    _prevTriggerOfferId = _prefered.ProductId;
                }
                bool Showing = TutorialManager.Instance.ForceTutorialFinished;
                Showing &= (PanelManager.Instance.PanelCount == 0);
                Showing &= !CoreBase.Game.IsFast;
                if(Showing)
                {
                    _isAutoOpen = true;
                    ShowPreferedProduct();
                }
            }
        CoreBase.Game.BankManager.Changed += BankChangedHandler;
        CoreBase.Game.BankManager.ShowProposal += ShowProposalHandler;
    }

    /// <summary>
    /// Re-checks that _prefered is still an unshown trigger or regular offer and that no panel has
    /// reopened. Only then does it unsubscribe and auto-show; otherwise it stays subscribed for the
    /// next close.
    /// </summary>
    private void PanelAllClosedHandler()
    {
        CoreBase.Log("BankPanelHelper.PanelAllClosedHandler: prefered {0}, type {1}", _prefered != null, _prefered != null ? _prefered.Type : 0);
        if (_prefered != null)
        {
            if (_prefered.Type == ProposalType.TriggerOffer || _prefered.Type == ProposalType.RegularOffer)
            {
                if (!_prevTriggerOfferId.Equals(_prefered.ProductId) && PanelManager.Instance.PanelCount == 0)
                {
                    _prevTriggerOfferId = _prefered.ProductId;
                    PanelManager.Instance.PanelAllClosed -= PanelAllClosedHandler;
                    _isAutoOpen = true;
                    
                    ShowPreferedProduct();
                }
            }
        }
    }

    /// <summary>
    /// TriggerOffer is excluded here, so among the types InitializeProposalShowing acts on, only
    /// RegularOffer can be auto-shown from a bank change.
    /// </summary>
    private void BankChangedHandler()
    {
        CoreBase.Log("BankPanelHelper.BankChangedHandler");
        DetectPreferedProduct();
        CoreBase.Log("BankPanelHelper.BankChangedHandler: prefered {0}, type {1}", _prefered != null, _prefered != null ? _prefered.Type : 0);
        if (_prefered != null && _prefered.Type != ProposalType.TriggerOffer)
        {
            InitializeProposalShowing();
        }
    }

    /// <summary>
    /// The pushed proposal replaces _prefered unsorted, until the next detection overwrites it.
    /// </summary>
    private void ShowProposalHandler(ProposalData proposalData)
    {
        CoreBase.Log("BankPanelHelper.ShowProposalHandler");
        _prefered = proposalData;
        InitializeProposalShowing();
    }

    /// <summary>
    /// A RemainingTime of 0 or less shows the generic offer caption instead of a timer.
    /// </summary>
    private IEnumerator UpdateCoroutine()
    {
        while (true)
        {
            yield return new WaitForSeconds(1.0f);

            if (_prefered == null || ProposalState == 0)
                continue;

            RemainingTime = _prefered.RemainingTime > 0
                ? Helper.SecondsToString(_prefered.RemainingTime, " ")
                : Language.Bank_Dialog.Offer;
        }
    }
}
