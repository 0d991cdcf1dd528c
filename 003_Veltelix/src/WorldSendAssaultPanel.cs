/*
 * Panel that sends the selected troops either to create a new assault or to join an existing one,
 * depending on the march type. TryToSendMarch validates the selection and sends the create or join
 * request. It then stops reacting to unit and hero changes and waits for the assault-added,
 * party-added or need-slot events, while blockSendClick stops repeat sends. A server error undoes
 * that swap in HandleError. A need-slot reply opens the unlock dialog, whose callback retries the
 * send with the slot extension flags set. Clean unsubscribes every assault and error handler.
 */
using System;
using System.Collections.Generic;
using Data;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;

public class WorldSendAssaultPanel : WorldSendUnitsPanelWithBonuses
{
    /// <summary>
    /// Read from panel data before base.CreateControls runs; the join request, the error text and
    /// the assault event filters use it.
    /// </summary>
    private AssaultData _assaultData;

    /// <summary>
    /// Set once a request goes out, so further clicks are ignored until an error, a need-slot reply
    /// or Clean clears it.
    /// </summary>
    protected bool blockSendClick;
    /// <summary>
    /// Slot extension flags for the join request. The unlock dialog callback sets them, and a
    /// need-slot reply clears them.
    /// </summary>
    protected bool extendSlot;
    protected bool extendSlotWithMoney;
    public WorldSendAssaultPanel()
    {
    }

    public override void Clean()
    {
        CoreBase.Server.Error.Error -= HandleError;
        CoreBase.Game.AssaultManager.AssaultUpdate -= AssaultUpdateHandler;
        CoreBase.Game.AssaultManager.AssaultPartyAdd -= AssaultPartyAddHandler;
        CoreBase.Game.AssaultManager.AssaultAdd -= AssaultAddHandler;
        CoreBase.Game.AssaultManager.AssaultDelete -= AssaultDeleteHandler;
        CoreBase.Game.AssaultManager.AssaultNeedBuySlot -= AssaultNeedBuySlotHandler;
        blockSendClick = false;
        base.Clean();
    }

    protected override void CreateControls()
    {
        _assaultData = Data.Get<AssaultData>("assaultData");
        base.CreateControls();
        
        CoreBase.Server.Error.Error += HandleError;
        CoreBase.Game.AssaultManager.AssaultUpdate += AssaultUpdateHandler;
        CoreBase.Game.AssaultManager.AssaultDelete += AssaultDeleteHandler;
    }

    protected override void TryToSendMarch(bool force = false, bool noHeroAlertFlag = false)
    {
        if (blockSendClick) return;

        if (_hero.HasAvailableLeader && !noHeroAlertFlag)
        {
            NoHeroSelectedAlert();
            return;
        }
        if (!DoBasicCheck())
        {
            return;
        }

        if (!CheckAlliance())
        {
            return;
        }

        // force skips only the no-aggression check; the unlock-slot retry passes true.
        if (!force && !CheckMyNoAgression())
        {
            return;
        }  
        var anyBigUnit = false;
        var anyTransportUnit = false;
        var unitCount = new Dictionary<UnitId, long>(EnumComparer.UnitId);
        var scroll = _scroll.Scroll;
        // Collects the selected count per unit id from the scroll's unit items; unselected items
        // and other children are skipped.
        for (var i = 0; i < scroll.ChildCount; i++)
        {
            var unitItem = scroll.GetChild(i) as WorldSendUnitItem;
            if (unitItem == null)
                continue;
            if (unitItem.SelectedCount == 0) continue;
            unitCount[unitItem.Unit.Id] = unitItem.SelectedCount;
            anyTransportUnit |= unitItem.Unit.Unit.Type != UnitType.Transport;
            anyBigUnit |= unitItem.Unit.Unit.Type == UnitType.Transport;
        }
        bool sendFlag = false;
        sendFlag = ((WorldSendHeroesBlock)_hero).SendCounselor;
        // Fantom id 0 is sent when the city's hero has no fantom available.
        var fantomId = CoreBase.Game.User.CurrentCity.Hero.FantomAvailable() ? CoreBase.Game.User.CurrentCity.Hero.FantomId : 0;
        if(_marchType == MarchType.AssaultCreator)
            CoreBase.Server.Assault.CreateAssault(Data.CityId, Data.WorldLocationPoint, unitCount, _hero.SendHero, sendFlag, Data.Get<int>("startTime"), fantomId);
        else if (_marchType == MarchType.JoinToAssault)
            CoreBase.Server.Assault.AssaultJoin(_assaultData.Id, Data.CityId, unitCount, _hero.SendHero, sendFlag, fantomId, extendSlot, extendSlotWithMoney);
        SoundManager.Instance.PlaySoundByName("click_base", false, string.Empty, null);
        // Unit and hero change handlers stay detached while the request is pending; HandleError
        // reattaches them.
        CoreBase.Game.UnitsManager.Changed -= UnitsChangedHandler;
        _hero.Changed -= SendHeroChanged;
        // Creating waits for AssaultAdd; joining waits for the party to be added or for the server
        // to ask for a slot purchase.
        if (_marchType == MarchType.AssaultCreator)
        {
            CoreBase.Game.AssaultManager.AssaultAdd += AssaultAddHandler;
        }
        else
        {
            CoreBase.Game.AssaultManager.AssaultPartyAdd += AssaultPartyAddHandler;
            CoreBase.Game.AssaultManager.AssaultNeedBuySlot += AssaultNeedBuySlotHandler;
        }
        blockSendClick = true;
    }

    private void HandleError(int error)
    {
        blockSendClick = false;
        CoreBase.Game.UnitsManager.Changed -= UnitsChangedHandler;
        _hero.Changed -= SendHeroChanged;
        // Removing before adding leaves exactly one subscription of each, whether or not they were
        // attached when the error came.
        CoreBase.Game.UnitsManager.Changed += UnitsChangedHandler;
        _hero.Changed += SendHeroChanged;
        CoreBase.Game.AssaultManager.AssaultAdd -= AssaultAddHandler;
        CoreBase.Game.AssaultManager.AssaultPartyAdd -= AssaultPartyAddHandler;
        CoreBase.Game.AssaultManager.AssaultNeedBuySlot -= AssaultNeedBuySlotHandler;
        // Only codes defined in UserWarning, and then only the three listed codes, get a dialog;
        // any other error just re-enables sending.
        if (!Enum.IsDefined(typeof (UserWarning), error)) return;
        var show = error == 1073;
        show |= error == 1075;
        show |= error == 1074;
        if (!show) return;
        try
        {
            // The warning text index is the code minus 1000 (for example, 1074 reads entry 74),
            // formatted with the units still free in the assault.
            var text = string.Format((string) Language.Message.Warnings[error - 1000],
                Helper.FormatNumberWithSeparator(_assaultData.MaxUnits - _assaultData.CurrentUnits));
            PanelManager.OpenWarningDialog(text);
        }
        catch (Exception)
        {
            // Any failure while reading or formatting the text falls back to a generic message.
            PanelManager.OpenWarningDialog(Language.CommandCenter_MarchMoreDetailed_Screen.Unknown);
        }
    }

    protected void AssaultNeedBuySlotHandler(string assaultId)
    {
        if (_assaultData.Id != assaultId) return;
        CoreBase.Game.AssaultManager.AssaultNeedBuySlot -= AssaultNeedBuySlotHandler;
        CoreBase.Game.AssaultManager.AssaultPartyAdd -= AssaultPartyAddHandler;
        extendSlotWithMoney = extendSlot = false;
        blockSendClick = false;
        var panelData = new PanelData();
        panelData.Set("assaultData", _assaultData);
        // The unlock dialog calls this callback instead of extending the slot itself, so the join
        // is resent with the extension flags.
        panelData.Set("action", new ParameterHandler<bool>(UnlockAssaultSlotHandler));
        PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<UnlockAssaultSlotDialog>(), panelData);
    }

    protected void UnlockAssaultSlotHandler(bool money)
    {
        extendSlot = true;
        extendSlotWithMoney = money;
        TryToSendMarch(true);
    }

    protected override void UnitChangedHandler(UnitId unitId, long count, long capacity)
    {
        base.UnitChangedHandler(unitId, count, capacity);
        if (_marchType != MarchType.JoinToAssault) return;
        var speed = GetSlowestSpeed();
        if (speed == float.MaxValue)
        {
            if (_info != null)
                _info.Time = GetTimeNormalColor() + 0 + Language.Common.Timer_Second + "[-]";
            return;
        }
        var needTime = 0;
        HeroData hero = _hero.SendHero ? CoreBase.Game.User.GetCity(Data.CityId).Hero : null;
        CounselorData counselor = ((WorldSendHeroesBlock)_hero).SendCounselor ? CoreBase.Game.User.GetCity(Data.CityId).ActiveCounselor : null;
        needTime = DataHelper.CalculateMarchTime(Data.CityId, Data.WorldLocationPoint, speed, _marchType, hero,
            false, true, counselor);
        // The time takes the too-slow colour when needTime exceeds the assault's remaining time,
        // for example 600 s needed against 540 s remaining.
        _info.Time = (needTime > Data.Get<AssaultData>("assaultData").RemainingTime
                         ? GetTimeTooSlowColor()
                         : GetTimeNormalColor()) + Helper.SecondsToString(needTime) + "[-]";
    }

    protected virtual string GetTimeNormalColor()
    {
        return "[FFF5BB]";
    }

    protected virtual string GetTimeTooSlowColor()
    {
        return "[FF1301]";
    }

    private bool IsHaveFreeSlotInAssault()
    {
        var assaultData = Data.Get<AssaultData>("assaultData");
        if (assaultData.CurrentMarches < assaultData.MaxMarches)
        {
            return true;
        }
        return false;
    }

    private void AssaultPartyAddHandler(List<AssaultPartyData> list)
    {
        // Only a single-party update for this user's attack march into this assault counts as a
        // successful join; it then closes this panel and any panels above it.
        if (list.Count != 1) return;
        if (list[0].User.Id != CoreBase.Game.User.Id || list[0].AssauiltId != _assaultData.Id ||
            list[0].MarchDirection != MarchDirection.Attack) return;
        CoreBase.Game.AssaultManager.AssaultNeedBuySlot -= AssaultNeedBuySlotHandler;
        CoreBase.Game.AssaultManager.AssaultPartyAdd -= AssaultPartyAddHandler;
        PanelManager.CloseTopPanels(this);
        PanelManager.Close(this);
    }

    private void AssaultUpdateHandler(AssaultData v)
    {
        if (_assaultData == null || _assaultData.Id != v.Id) return;
        // Updates are merged into the held assault object, so later reads see the new counts.
        _assaultData.Update(v);
        if (_assaultData.Status == AssaultStatus.Closed)
        {
            PanelManager.Back();
        }
    }

    private void AssaultAddHandler(List<AssaultData> v)
    {
        // Unsubscribed on the first AssaultAdd batch, whether or not that batch contains the
        // user's assault.
        CoreBase.Game.AssaultManager.AssaultAdd -= AssaultAddHandler;
        for (var i = 0; i < v.Count; i++)
        {
            if (v[i].UserCreator.Id != CoreBase.Game.User.Id) continue;
            // The waiting overlay is locked on while the info panel opens. Five frames later,
            // every other panel is closed and the overlay is released.
            Ngui.gui.Waiting.IsVisibleLocked = true;
            Ngui.gui.Waiting.Visible = true;
            PanelManager.OpenAssaultInfo(v[i]);
            Helper.WaitFrame(5, delegate {
                PanelManager.CloseAllAnother(PanelManager.Instance.ActivePanel);
                Ngui.gui.Waiting.IsVisibleLocked = false;
                Ngui.gui.Waiting.Visible = false;
            });
            break;
        }
    }

    private void AssaultDeleteHandler(string v)
    {
        if (_assaultData != null && _assaultData.Id == v)
        {
            PanelManager.Close(this);
        }
    }
}
