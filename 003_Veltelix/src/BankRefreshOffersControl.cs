/*
 * Shows the bank's offer-refresh button with a caption and countdown, and refreshes offers on
 * click. All instances share a static click event: each subscribes in its constructor and
 * unsubscribes in Clean, so a click on one re-binds every live instance.
 */
using System;
using EZData;
using UnityEngine;

public class BankRefreshOffersControl : DynamicControl
{
    private static event EmptyHandler ClickedEvent;
    private int _refreshClicksCount;

    private readonly Property<string> _privateCaptionProperty = new Property<string>();
    private readonly Property<string> _privateTimerTextProperty = new Property<string>();
    private readonly Property<bool> _privateCanRefreshProperty = new Property<bool>();

    public BankRefreshOffersControl()
            : base("BankPanel/BankRefreshOffersControl")
    {
        ClickedEvent += UpdateBindings;
        UpdateBindings();
    }

    public Property<string> CaptionProperty
    {
        get { return _privateCaptionProperty; }
    }

    public string Caption
    {
        get { return CaptionProperty.GetValue(); }
        set { CaptionProperty.SetValue(value); }
    }

    public Property<string> TimerTextProperty
    {
        get { return _privateTimerTextProperty; }
    }

    public string TimerText
    {
        get { return TimerTextProperty.GetValue(); }
        set { TimerTextProperty.SetValue(value); }
    }

    public Property<Boolean> CanRefreshProperty
    {
        get { return _privateCanRefreshProperty; }
    }

    public Boolean CanRefresh
    {
        get
        {
            return CanRefreshProperty.GetValue();
        }
        set
        {
            CanRefreshProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Recomputes only while refresh is unavailable; once the countdown allows refresh it stops
    /// updating until a click fires the shared event.
    /// </summary>
    protected override void FrameUpdate()
    {
        base.FrameUpdate();
        if(!CanRefresh)
            UpdateBindings();
    }

    private void UpdateBindings()
    {
        // The cast truncates toward zero, so 0.7 seconds left gives 0 and already allows refresh.
        int seconds = (int)(CoreBase.Game.BankManager.NextOffersRefresh - DateTime.Now).TotalSeconds;
        CanRefresh = seconds <= 0;

        Caption = CanRefresh
        ? Language.Bank_Dialog.RefreshListForNewOffers
            : Language.Bank_Dialog.OfferListCanRefreshOver;

        TimerText = Helper.SecondsToStringWithout0MinSec(seconds, " ");

    }

    public override void Clean()
    {
        ClickedEvent -= UpdateBindings;
        base.Clean();
    }

    public void OnRefreshClicked()
    {
        // The click count is stored in Data under refreshClicksCount and incremented there, not
        // only in the field.
        _refreshClicksCount = Data.Get<int>("refreshClicksCount");
        _refreshClicksCount++;
        Data.Set("refreshClicksCount", _refreshClicksCount);
        SoundManager.Instance.PlaySoundByName("update_propositions");
        // The next refresh is set one second past TimeToRefreshAvailable before RefreshOffers
        // runs, so FireClicked sees the new time and every instance switches to the countdown.
        CoreBase.Game.BankManager.NextOffersRefresh = DateTime.Now.AddSeconds(BankManager.TimeToRefreshAvailable + 1);
        CoreBase.Game.BankManager.RefreshOffers();
        FireClicked();
    }

    private static void FireClicked()
    {
        var handler = ClickedEvent;
        if (handler != null) handler();
    }
}
