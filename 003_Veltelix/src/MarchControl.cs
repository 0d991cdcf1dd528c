/*
 * Serves as a base for controls tied to an optional march, passing MarchManager queue and
 * foreign-march events to the overridable MarchChanged and ForeignMarchChanged hooks. With a march
 * set, only events naming its key, and for own marches its city, get through. With no march, each
 * key in an event is forwarded in its own call. A flag keeps the subscription single, so Subscribe
 * and Unsubscribe can be called repeatedly, and Clean unsubscribes.
 */
using Braredex.Vikings.Server.API;
using System;
using System.Collections.Generic;
using Data;

public abstract class MarchControl : DynamicControl
{
    private bool _subscribed;

    /// <summary>
    /// MarchBase is set before Subscribe runs. SubscribeInternal is virtual and runs here, before
    /// any derived constructor body, so overrides can rely only on field initializers.
    /// </summary>
    protected MarchControl(MarchBaseData march = null, string prefabName = "EmptyControlWithBackground") : base(prefabName)
    {
        MarchBase = march;

        Subscribe();
    }

    public MarchBaseData MarchBase { get; private set; }
    public MarchData March { get { return MarchBase as MarchData; } }
    public ForeignMarchData ForeignMarch { get { return MarchBase as ForeignMarchData; } }
    public bool IsMyMarch { get { return MarchBase is MarchData; } }

    public override void Clean()
    {
        base.Clean();
        Unsubscribe();
    }

    protected void Subscribe()
    {
        if (_subscribed) return;
        _subscribed = true;
        SubscribeInternal();
    }

    protected void Unsubscribe()
    {
        if (!_subscribed) return;
        _subscribed = false;
        UnsubscribeInternal();
    }

    protected virtual void SubscribeInternal()
    {
        CoreBase.Game.MarchManager.QueueChanged += QueueChangeHandler;
        CoreBase.Game.MarchManager.ForeignMarchChanged += ForeignMarchChangedHandler;
    }

    protected virtual void UnsubscribeInternal()
    {
        CoreBase.Game.MarchManager.QueueChanged -= QueueChangeHandler;
        CoreBase.Game.MarchManager.ForeignMarchChanged -= ForeignMarchChangedHandler;
    }

    /// <summary>
    /// A foreign MarchBase makes March null and returns early, so queue events never reach it.
    /// Example: with no march and a list of "a" and "b", MarchChanged is called twice.
    /// </summary>
    private void QueueChangeHandler(UpdateTypes type, int cityId, List<string> list)
    {
        if (MarchBase != null)
        {
            if (March == null || March.CityId != cityId) return;
            if (!list.Contains(March.Key)) return;
            MarchChanged(type, cityId, March.Key);
        }
        else
        {
            foreach (string key in list)
            {
                MarchChanged(type, cityId, key);
            }
        }
    }

    /// <summary>
    /// The event carries no city, so the user's current city id is passed to the hook instead.
    /// </summary>
    private void ForeignMarchChangedHandler(UpdateTypes type, List<string> list)
    {
        if (MarchBase != null)
        {
            if (ForeignMarch == null) return;
            if (!list.Contains(ForeignMarch.Key)) return;
            ForeignMarchChanged(type, CoreBase.Game.User.CurrentCityId, ForeignMarch.Key);
        }
        else
        {
            foreach (var key in list)
            {
                ForeignMarchChanged(type, CoreBase.Game.User.CurrentCityId, key);
            }
        }
    }

    protected virtual void MarchChanged(UpdateTypes type, int cityId, string key) { }
    protected virtual void ForeignMarchChanged(UpdateTypes type, int cityId, string key) { }
}
