/*
 * Shows an empty throne-location block for one teleport item type and carries out the city move it
 * offers. CreateControls fills the bound properties (icon, description, owned count, price, button
 * texts) and subscribes to march and alliance events, whose handlers rerun CheckConditions; Clean
 * removes those subscriptions. Use and BuyAndUse go ahead only when all four conditions hold;
 * UseItem then dispatches on _itemType through confirmation and shield dialogs to one of three
 * server commands. The two kingdom-battle commands may run behind a screen-change animation, and
 * each command sets _waitingForUse and listens on Server.BasePlugin.Waiting until the server
 * replies.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using EZData;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class ThroneEmptyLocationBattleBlock : WorldLocationDescriptionBlock, IThroneTeleportConditionsSolver
{
    #region Переменные

    /// <summary>
    /// Markup tag strings that open coloured text, each closed by [-] where used. The Get*Color
    /// methods return them so subclasses can substitute others.
    /// </summary>
    private const string TextColor = "[dca563]";
    private const string ItemMisColor = "[FFFAAD]";
    private const string ItemColor = "[ffe49c]";

    /// <summary>
    /// Selects the item shown, whether the info button is available and which branch UseItem takes.
    /// Only TownKingdomTeleport, RelocateCityItem and ReturnHomeKingdomItem lead to a move.
    /// </summary>
    protected readonly ItemType _itemType;

    /// <summary>
    /// True from sending a move command until WaitUseCommandHandler sees a non-None reply. While it
    /// is set, UseCallback ignores calls and ShowLocationCoroutine ends without running its
    /// callback.
    /// </summary>
    private bool _waitingForUse;
    /// <summary>
    /// Target of the kingdom-battle commands. UseKingdomTeleportItem and UseGoHomeItem store it
    /// before calling the methods that read it, while ReplaceCity takes its point as an argument.
    /// </summary>
    private Point _targetWorldPoint;

    #endregion

    #region Конструкторы

    /// <summary>
    /// A null prefabName falls back to the default throne battle block prefab.
    /// </summary>
    public ThroneEmptyLocationBattleBlock(ItemType itemType, string prefabName = null) : base(prefabName == null ? "World/Throne/ThroneBattleBlock" : prefabName)
    {
        _itemType = itemType;
    }

    #endregion

    #region Свойства

    private readonly Property<string> _privateCountProperty = new Property<string>();
    /// <summary>
    /// Количество
    /// </summary>
    public Property<string> CountProperty { get { return _privateCountProperty; } }
    public string Count
    {
        get { return CountProperty.GetValue(); }
        set { CountProperty.SetValue(value); }
    }

    private readonly Property<string> _privateBuyAndUseButtonTextProperty = new Property<string>();
    public Property<string> BuyAndUseButtonTextProperty { get { return _privateBuyAndUseButtonTextProperty; } }
    public string BuyAndUseButtonText
    {
        get { return BuyAndUseButtonTextProperty.GetValue(); }
        set { BuyAndUseButtonTextProperty.SetValue(value); }
    }

    private readonly Property<string> _privateUseButtonTextProperty = new Property<string>();
    public Property<string> UseButtonTextProperty { get { return _privateUseButtonTextProperty; } }
    public string UseButtonText
    {
        get { return UseButtonTextProperty.GetValue(); }
        set { UseButtonTextProperty.SetValue(value); }
    }

    private readonly Property<string> _privatePriceProperty = new Property<string>();
    /// <summary>
    /// Цена
    /// </summary>
    public Property<string> PriceProperty { get { return _privatePriceProperty; } }
    public string Price
    {
        get { return PriceProperty.GetValue(); }
        set { PriceProperty.SetValue(value); }
    }

    private readonly Property<string> _privateRenameTownItemDescriptionProperty = new Property<string>();
    /// <summary>
    /// Описание
    /// </summary>
    public Property<string> RenameTownItemDescriptionProperty { get { return _privateRenameTownItemDescriptionProperty; } }
    public string RenameTownItemDescription
    {
        get { return RenameTownItemDescriptionProperty.GetValue(); }
        set { RenameTownItemDescriptionProperty.SetValue(value); }
    }

    /// <summary>
    /// Set in CreateControls to whether the user owns at least one of the item.
    /// </summary>
    private readonly Property<bool> _privatehasItemProperty = new Property<bool>();
    /// <summary>
    /// Имеет ли предмет
    /// </summary>
    public Property<bool> hasItemProperty { get { return _privatehasItemProperty; } }
    public bool hasItem
    {
        get { return hasItemProperty.GetValue(); }
        set { hasItemProperty.SetValue(value); }
    }

    private readonly Property<bool> _privateInfoBtnEnabledProperty = new Property<bool>();
    /// <summary>
    /// Доступ к информации
    /// </summary>
    public Property<bool> InfoBtnEnabledProperty { get { return _privateInfoBtnEnabledProperty; } }
    public bool InfoBtnEnabled
    {
        get { return InfoBtnEnabledProperty.GetValue(); }
        set { InfoBtnEnabledProperty.SetValue(value); }
    }

    private readonly Property<bool> _privateClickEffectEnableProperty = new Property<bool>();
    /// <summary>
    /// Показ эффекта нажатия
    /// </summary>
    public Property<bool> ClickEffectEnableProperty { get { return _privateClickEffectEnableProperty; } }
    public bool ClickEffectEnable
    {
        get { return ClickEffectEnableProperty.GetValue(); }
        set { ClickEffectEnableProperty.SetValue(value); }
    }

    /// <summary>
    /// Text of the form "N of 4" built by CheckConditions; for example, three met conditions fill
    /// the NOfN pattern with 3 and 4.
    /// </summary>
    private readonly Property<string> _privateConditionsCountProperty = new Property<string>();
    /// <summary>
    /// Количество условий
    /// </summary>
    public Property<string> ConditionsCountProperty { get { return _privateConditionsCountProperty; } }
    public string ConditionsCount
    {
        get { return ConditionsCountProperty.GetValue(); }
        set { ConditionsCountProperty.SetValue(value); }
    }

    /// <summary>
    /// Written only by CheckConditions; Use and BuyAndUse proceed only when it is true.
    /// </summary>
    private readonly Property<bool> _privateCanMoveProperty = new Property<bool>();
    /// <summary>
    /// Можно ли двигаться в этом месте
    /// </summary>
    public Property<bool> CanMoveProperty { get { return _privateCanMoveProperty; } }
    public bool CanMove
    {
        get { return CanMoveProperty.GetValue(); }
        set { CanMoveProperty.SetValue(value); }
    }

    #endregion

    #region Открытые методы

    /// <summary>
    /// Opens the item info dialog for the throne category, and does nothing for item types whose
    /// info button CreateControls left disabled.
    /// </summary>
    public void ImageClick()
    {
        if (InfoBtnEnabled)
        {
            SoundManager.Instance.PlaySoundByName("click_base", false);
            var data = new PanelData();
            data.Set("itemType", _itemType);
            data.Set("teleportCategory", TeleportCategory.Throne);
            PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<WorldItemInfoDialog>(), data);
        }
    }

    /// <summary>
    /// Press start and press end toggle the click effect, again only when the info button is
    /// enabled.
    /// </summary>
    public void ImageOnPressStart()
    {
        if (InfoBtnEnabled)
            ClickEffectEnable = true;
    }

    public void ImageOnPressEnd()
    {
        if (InfoBtnEnabled)
            ClickEffectEnable = false;
    }

    /// <summary>
    /// Re-evaluates the conditions first so CanMove reflects the current state; if any fails, the
    /// conditions dialog opens instead. The gold check happens later, in BuyAndUseCallback.
    /// </summary>
    public void BuyAndUse()
    {
        CheckConditions();
        if (!CanMove)
        {
            OnConditionsClick();
            return;
        }

        BuyAndUseCallback(Data.WorldLocationPoint);
    }

    /// <summary>
    /// Same gate as BuyAndUse, but goes through UseCallback, which refuses while a command is
    /// pending.
    /// </summary>
    public void Use()
    {
        CheckConditions();
        if (!CanMove)
        {
            OnConditionsClick();
            return;
        }

        UseCallback(Data.WorldLocationPoint);
    }

    /// <summary>
    /// Raised at the end of each full CheckConditions run with the same data stored under
    /// "conditions". It is not raised on the throne-kingdom shortcut.
    /// </summary>
    public event ParameterHandler<ThroneTeleportConditionsData> OnConditionsChanged;

    #endregion

    #region Защищенные методы

    public override void Clean()
    {
        base.Clean();
        // Drops the Waiting handler too, in case the block is cleaned while a move command is
        // still pending.
        Server.BasePlugin.Waiting -= WaitUseCommandHandler;
        UnsubscribeFromConditionsSources();
    }

    public void OpenBankClick()
    {
        // Back closes the not-enough-gold alert before the bank opens.
        PanelManager.Back();
        PanelManager.OpenBank(-1);
    }

    protected virtual string GetTextColor()
    {
        return TextColor;
    }

    protected virtual string GetItemMisColor()
    {
        return ItemMisColor;
    }

    protected virtual string GetItemColor()
    {
        return ItemColor;
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        // Only these two types get an info button; RelocateCityItem leaves it off.
        InfoBtnEnabled = _itemType == ItemType.TownKingdomTeleport || _itemType == ItemType.ReturnHomeKingdomItem;

        var dictItem = DataHelper.GetItemInfoForTeleportCategory(_itemType, TeleportCategory.Throne);
        // Without dictionary data the block stays mostly empty and never subscribes to condition
        // sources, so CheckConditions then runs only when a button is pressed.
        if (dictItem == null)
            return;

        SetImage(ImageProperty, dictItem.IconURL);

        SetItemThroneDescription(dictItem);

        var userItem = DataHelper.GetUserItemForTeleportCategory(_itemType, TeleportCategory.Throne);
        // A missing user item counts as zero, so hasItem is false and Count shows x0.
        var itemCount = userItem == null ? 0 : userItem.Count;
        hasItem = itemCount > 0;
        Count = FormatCountValue(itemCount);

        // Shows the item's RealMoney, the same amount BuyAndUseCallback compares with the user's
        // Money.
        Price = Helper.FormatNumberWithSeparator((double)dictItem.RealMoney);

        BuyAndUseButtonText = Language.Common.BuyAndApply;
        UseButtonText = Language.Common.Apply;

        // Subscribing comes last, after the fields are set; Clean undoes it through
        // UnsubscribeFromConditionsSources.
        SubscribeToConditionsSources();
    }

    protected virtual void SetItemThroneDescription(DictionaryInfo.Item item)
    {
        var title = Language.EmperorKingdom.UseItemMoveCityPlaceTimeLegendaryCompetition;
        // The localized title's {0} receives the item name in bold inside the item colour tag, and
        // the whole sentence is wrapped in the text colour tag.
        RenameTownItemDescription = GetTextColor() + string.Format(title, GetItemColor() + "[b]" + (string)Language.Items.Name[item.Id] + "[/b][-]") + "[-]";
    }

    protected virtual string FormatCountValue(long count)
    {
        // Produces the PlayerHas label followed by x and the separator-formatted count; for
        // example, a count of 3 gives the label followed by " x3".
        return string.Format("{0} x{1}", Language.ItemsOfResourseReplenishment_Dialog.PlayerHas, Helper.FormatNumberWithSeparator((double) count));
    }

    protected virtual void SubscribeToConditionsSources()
    {
        // Three march events share MarchQueueChangeHandler, while foreign marches and alliance
        // changes need their own signatures; all of them only rerun CheckConditions.
        // UnsubscribeFromConditionsSources must mirror this list exactly.
        CoreBase.Game.MarchManager.QueueChanged += MarchQueueChangeHandler;
        CoreBase.Game.MarchManager.ReinforceChanged += MarchQueueChangeHandler;
        CoreBase.Game.MarchManager.ForeignMarchChanged += MarchManagerOnForeignMarchChanged;
        CoreBase.Game.MarchManager.DefenceChanged += MarchQueueChangeHandler;
        CoreBase.Game.AllianceManager.AllianceChanged += AllianceChangedHandler;
    }

    protected virtual void UnsubscribeFromConditionsSources()
    {
        CoreBase.Game.MarchManager.QueueChanged -= MarchQueueChangeHandler;
        CoreBase.Game.MarchManager.ReinforceChanged -= MarchQueueChangeHandler;
        CoreBase.Game.MarchManager.ForeignMarchChanged -= MarchManagerOnForeignMarchChanged;
        CoreBase.Game.MarchManager.DefenceChanged -= MarchQueueChangeHandler;
        CoreBase.Game.AllianceManager.AllianceChanged -= AllianceChangedHandler;
    }

    #endregion

    #region Закрытые методы

    private void ReplaceKingdomCityBattle(bool removeShield = false)
    {
        // If the city cannot move now, the relocation conditions dialog opens with UseCallback as
        // its retry path.
        if (!CoreBase.Game.CityManager.CheckCityMove(CoreBase.Game.User.CurrentCityId))
        {
            PanelManager.OpenCityRelocationConditionsDialog(_targetWorldPoint, UseCallback);
            return;
        }

        // Stops here when the throne competition is missing, not in progress, or near its end.
        if (!CheckBattleRemainingTimeToCityRelocation())
            return;

        // The first call starts the screen-change animation and sends the command once its delay
        // passes; if the flag is already set, the command goes out at once.
        if (!_fogIsShowing)
        {
            _fogIsShowing = true;
            CoreBase.Instance.StartCoroutine(ShowLocationCoroutine(() => SendReplaceKingdomCityBattle(removeShield)));
        }
        else
        {
            SendReplaceKingdomCityBattle(removeShield);
        }
    }

    private void SendReplaceKingdomCityBattle(bool removeShield = false)
    {
        var userItem = DataHelper.GetUserItemForTeleportCategory(ItemType.TownKingdomTeleport, TeleportCategory.Throne);
        // Passes the throne competition's TimerId and a flag that is true when the user holds no
        // TownKingdomTeleport item, whatever _itemType is.
        CoreBase.Server.City.ReplaceKingdomCityBattle(CoreBase.Game.User.CurrentCityId, _targetWorldPoint.X, _targetWorldPoint.Y, _targetWorldPoint.Z, CoreBase.Game.CompetitionsManager.ThroneActivatorCompetition.TimerId, userItem == null || userItem.Count == 0, removeShield);
        // Marks the command as pending and waits for the server reply before another use is
        // accepted.
        _waitingForUse = true;
        Server.BasePlugin.Waiting += WaitUseCommandHandler;
    }

    private bool CheckBattleRemainingTimeToCityRelocation()
    {
        var competition = CoreBase.Game.CompetitionsManager.ThroneActivatorCompetition;
        // A missing or not-running competition returns false without any message.
        if (competition == null || competition.CompetitionStatus != CompetitionStatus.InProgress)
            return false;

        // At 300 or less remaining (5 * 60), an alert explains that the move is no longer allowed.
        if (competition.RemainingTime <= 5 * 60)
        {
            PanelManager.OpenAlertDialog(Language.Message.Attention, Language.EmperorKingdom.BattleThroneEndsFiveMinutesYouCantRelocateHere, () => PanelManager.Back(), Language.Common.Close);
            return false;
        }

        return true;
    }

    private void ReturnKingdomCityBattle()
    {
        if (!CoreBase.Game.CityManager.CheckCityMove(CoreBase.Game.User.CurrentCityId))
        {
            PanelManager.OpenCityRelocationConditionsDialog(_targetWorldPoint, UseCallback);
            return;
        }

        // Same animation handling as ReplaceKingdomCityBattle, but without the competition time
        // check.
        if (!_fogIsShowing)
        {
            _fogIsShowing = true;
            CoreBase.Instance.StartCoroutine(ShowLocationCoroutine(SendReturnKingdomCityBattle));
        }
        else
        {
            SendReturnKingdomCityBattle();
        }
    }

    private void SendReturnKingdomCityBattle()
    {
        var userItem = DataHelper.GetUserItemForTeleportCategory(ItemType.ReturnHomeKingdomItem, TeleportCategory.Throne);
        // Sends only the city id and a flag that is true when the user holds no
        // ReturnHomeKingdomItem.
        CoreBase.Server.City.ReturnKingdomCityBattle(CoreBase.Game.User.CurrentCityId, userItem == null || userItem.Count == 0);
        _waitingForUse = true;
        Server.BasePlugin.Waiting += WaitUseCommandHandler;
    }

    private void ReplaceCity(Point worldPoint, bool removeShield = false)
    {
        if (!CoreBase.Game.CityManager.CheckCityMove(CoreBase.Game.User.CurrentCityId))
        {
            PanelManager.OpenCityRelocationConditionsDialog(worldPoint, UseCallback);
            return;
        }

        //Проверяем - не пытается ли он переместить город в текущий трон, когда захват трона не доступен
        if (CoreBase.Game.User.CurrentCity.KingdomId != worldPoint.Z &&
            !CoreBase.Game.CompetitionsManager.IsThroneKingdomAccesible)
        {
            PanelManager.OpenAlertDialog(Language.Message.Attention, Language.KingdomsWar.KingdomsBattleEndYouCannotRelocateYourTownHere, () => PanelManager.Back(), Language.Common.Close);
            return;
        }

        // Unlike the kingdom-battle paths, this sends only X and Y, plays no screen animation, and
        // passes a flag that is true when no RelocateCityItem is held.
        var userItem = DataHelper.GetUserItemForTeleportCategory(ItemType.RelocateCityItem, TeleportCategory.Throne);
        CoreBase.Server.City.ReplaceCity(CoreBase.Game.User.CurrentCityId, worldPoint.X, worldPoint.Y, userItem == null || userItem.Count == 0, removeShield);
        _waitingForUse = true;
        Server.BasePlugin.Waiting += WaitUseCommandHandler;
    }

    private IEnumerator ShowLocationCoroutine(Action endCallback)
    {
        // Quits without calling endCallback while a command is pending or another screen change is
        // running, that is, when ChangeScreenState is not 0.
        if (_waitingForUse || Ngui.gui.Common.ChangeScreenState != 0)
            yield break;

        ViewSwitcher.Instance.StartShowChangeScreenAnimation();

        // Waits ShowAnimationDelay seconds after starting the animation before the callback sends
        // the command.
        yield return new WaitForSeconds(ViewSwitcher.Instance.ShowAnimationDelay);

        if (endCallback != null)
            endCallback();
    }

    /// <summary>
    /// Entry point for Use and for the relocation conditions dialog; a pending command makes it a
    /// no-op.
    /// </summary>
    private void UseCallback(Point worldPoint)
    {
        if (_waitingForUse)
            return;

        UseItem(worldPoint);
    }

    private void BuyAndUseCallback(Point worldPoint)
    {
        // Ignored while a panel is opening. Unlike UseCallback, this does not check
        // _waitingForUse.
        if (PanelManager.Instance.IsPanelOpening)
            return;

        var itemInfo = DataHelper.GetItemInfoForTeleportCategory(_itemType, TeleportCategory.Throne);
        // When Money is below RealMoney, it records a billing trigger and offers the bank;
        // otherwise the move proceeds as with Use.
        if (CoreBase.Game.User.Money < itemInfo.RealMoney)
        {
            BillingStatistics.SetTriggerType(TriggerType.Resources, itemInfo.Id.ToString());
            PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.ImpossibleToPerformActionNotEnoughGoldGoToBankToBuyGold, OpenBankClick, Language.Common.Yes, () => PanelManager.Back(), Language.Common.Noo);
        }
        else
        {
            UseItem(worldPoint);
        }
    }

    /// <summary>
    /// Returns true when it has taken over the flow: the user has a Shield boost and the target is
    /// a wonder location, so a dialog asks whether to move anyway.
    /// </summary>
    private bool CheckRemoveShield(Point worldPoint)
    {
        var shieldBoost = CoreBase.Game.User.Boosts.ContainsKey(BoostType.Shield);
        if (shieldBoost && DataHelper.IsWonderLocation(worldPoint))
        {
            string title = Language.Message.Attention;
            string message = Language.EmperorKingdom.YouCantBeInIronForestIfYouHaveActivShieldIsMoveDrop;
            string okText = Language.Common.Move;

            // Confirming re-enters UseItem with removeShield and force both true, which skips this
            // check and the second confirmation; cancelling only goes back.
            PanelManager.OpenAlertDialog(title, message, () => { UseItem(worldPoint, true, true); }, okText, () => { PanelManager.Back(); }, Language.Common.Cancel, true);
            return true;
        }

        return false;
    }

    /// <summary>
    /// removeShield true means the shield dialog was already accepted, and force true skips the
    /// confirmation dialog. Other item types match no case and do nothing.
    /// </summary>
    private void UseItem(Point worldPoint, bool removeShield = false, bool force = false)
    {
        switch (_itemType)
        {
            case ItemType.TownKingdomTeleport:
                {
                    if (!removeShield && CheckRemoveShield(worldPoint))
                        return;

                    UseKingdomTeleportItem(worldPoint, removeShield, force);
                }
                break;
            case ItemType.RelocateCityItem:
                {
                    if (!removeShield && CheckRemoveShield(worldPoint))
                        return;
                    UseMoveCityItem(worldPoint, removeShield, force);
                }
                break;
            case ItemType.ReturnHomeKingdomItem:
                {
                    // Returning home ignores removeShield and does no shield check.
                    UseGoHomeItem(worldPoint, force);
                }
                break;
        }
    }

    private void UseMoveCityItem(Point worldPoint, bool removeShield = false, bool force = false)
    {
        // force runs the confirmed action directly; otherwise the same action sits behind a yes/no
        // alert.
        if (force)
        {
            SoundManager.Instance.PlaySoundByName("city_moved", string.Empty);
            PanelManager.CloseAll();
            ReplaceCity(worldPoint, removeShield);
        }
        else
        {
            string title = Language.Message.Attention;
            string message = Language.Message.YourCityWillBeRelocatedToNewPlaceOnGlobalMapYouSureYouWantToProceedWithRelocating;
            string okText = Language.Common.Yes;

            PanelManager.OpenAlertDialog(title, message, () =>
            {
                SoundManager.Instance.PlaySoundByName("city_moved", string.Empty);
                PanelManager.CloseAll();
                ReplaceCity(worldPoint, removeShield);

            }, okText, () =>
            {
                // Cancel closes the alert and, if the relocation conditions dialog is then on top,
                // closes that one as well.
                PanelManager.Back();
                if (PanelManager.Instance.ActivePanel is CityRelocationConditionsDialog)
                    PanelManager.Back();
            }, Language.Common.Noo);
        }
    }

    private void UseGoHomeItem(Point worldPoint, bool force = false)
    {
        if (force)
        {
            SoundManager.Instance.PlaySoundByName("city_moved", string.Empty);
            // Stored before ReturnKingdomCityBattle, which reads _targetWorldPoint when it reopens
            // the relocation conditions dialog.
            _targetWorldPoint = worldPoint;
            PanelManager.CloseAll();
            ReturnKingdomCityBattle();
        }
        else
        {
            string title = Language.Message.Attention;
            string message = Language.KingdomsWar.AreYouSureWantReturnYourTownBackYourHomeKingdom;
            string okText = Language.Common.Yes;

            PanelManager.OpenAlertDialog(title, message, () =>
            {
                SoundManager.Instance.PlaySoundByName("city_moved", string.Empty);
                _targetWorldPoint = worldPoint;
                PanelManager.CloseAll();
                ReturnKingdomCityBattle();

            }, okText, () =>
            {
                PanelManager.Back();
                if (PanelManager.Instance.ActivePanel is CityRelocationConditionsDialog)
                    PanelManager.Back();
            }, Language.Common.Noo);
        }
    }

    private void UseKingdomTeleportItem(Point worldPoint, bool removeShield = false, bool force = false)
    {
        if (force)
        {
            SoundManager.Instance.PlaySoundByName("city_moved", string.Empty);
            // Stored before ReplaceKingdomCityBattle, whose send step reads X, Y and Z from it.
            _targetWorldPoint = worldPoint;
            PanelManager.CloseAll();
            ReplaceKingdomCityBattle(removeShield);
        }
        else
        {
            string title = Language.Message.Attention;
            string message = Language.EmperorKingdom.AreYouSureWantRelocateTownJotunheim;
            string okText = Language.Common.Yes;

            PanelManager.OpenAlertDialog(title, message, () =>
            {
                SoundManager.Instance.PlaySoundByName("city_moved", string.Empty);
                _targetWorldPoint = worldPoint;
                PanelManager.CloseAll();
                ReplaceKingdomCityBattle(removeShield);

            }, okText, () =>
            {
                PanelManager.Back();
                if (PanelManager.Instance.ActivePanel is CityRelocationConditionsDialog)
                    PanelManager.Back();
            }, Language.Common.Noo);
        }
    }

    private void CheckConditions()
    {
        // Skipped before Data is set or while the panel is being cleaned, since the results are
        // stored into Data.
        if (Data == null || IsPanelCleaning) return;

        // The throne kingdom skips every condition and always allows the move.
        if (CoreBase.Game.User.CurrentCity.KingdomId == DataHelper.ThroneKingdomId) //Во временный трон без условий! Такое возможно при регистрации игровой сессии
        {
            CanMove = true;
            return;
        }

        // Each of the four checks adds one and sets its flag. For example, an old account with
        // enough castle level and a movable city but no alliance gives 3 of 4, so CanMove is
        // false.
        var currentConditions = 0;
        const int conditionsCount = 4;
        var conditionsData = new ThroneTeleportConditionsData();
        // The registration wait has passed when the remaining seconds are zero or less.
        if (DataHelper.GetUserRegistrationRemainingSecondsToThroneTeleport() <= 0)
        {
            currentConditions++;
            conditionsData.IsOldAccount = true;
        }
        if (CoreBase.Game.User.CurrentCity.Castle.Level >= CoreBase.Game.Dictionary.GetConstant(CommonConstants.BATTLEGROUND_CASTLE_LEVEL))
        {
            currentConditions++;
            conditionsData.HasMinCastleLevel = true;
        }
        if (CoreBase.Game.User.Alliance != null)
        {
            currentConditions++;
            conditionsData.WithAlly = true;
        }
        if (CoreBase.Game.CityManager.CheckCityMove(CoreBase.Game.User.CurrentCityId))
        {
            currentConditions++;
            conditionsData.CanMoveCity = true;
        }
        // Uses the TextColor constant rather than GetTextColor, so subclasses that override that
        // getter do not change this text.
        ConditionsCount = string.Format("{0}{1}", TextColor, string.Format(Language.Researches_Dialog.NOfN, currentConditions + "[-]", "[ffe49c][b]" + conditionsCount + "[/b][-]"));

        CanMove = currentConditions == conditionsCount;
        // Stored so the conditions dialog opened from OnConditionsClick can read the flags and
        // reach this block as the solver.
        Data.Set("conditions", conditionsData);
        Data.Set("conditionsSolver", this);
        if (OnConditionsChanged != null)
            OnConditionsChanged(conditionsData);
    }

    /// <summary>
    /// Set before the screen-change coroutine starts, so a repeated move sends immediately;
    /// WaitUseCommandHandler clears it and plays the close animation.
    /// </summary>
    bool _fogIsShowing;

    public void OnConditionsClick()
    {
        SoundManager.Instance.PlaySoundByName("click_base", string.Empty);
        PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<ThroneTeleportConditionsDialog>(), Data);
    }

    private void WaitUseCommandHandler(string message, CommandWaitingType command, int error)
    {
        // None replies are ignored; any other reply ends the wait.
        if (command == CommandWaitingType.None)
            return;

        if (_fogIsShowing)
        {
            _fogIsShowing = false;
            ViewSwitcher.Instance.StartCloseChangeScreenAnimation();
        }

        _waitingForUse = false;
        Server.BasePlugin.Waiting -= WaitUseCommandHandler;

        // Only End also steps back a panel; other non-None replies just end the wait.
        if (command != CommandWaitingType.End)
            return;

        PanelManager.Back();
    }

    /// <summary>
    /// The handler parameters are unused; any march or alliance update reruns the condition checks.
    /// </summary>
    private void MarchQueueChangeHandler(UpdateTypes v1, int v2, List<string> v3)
    {
        CheckConditions();
    }

    private void MarchManagerOnForeignMarchChanged(UpdateTypes v1, List<string> v2)
    {
        CheckConditions();
    }

    private void AllianceChangedHandler(UpdateTypes v)
    {
        CheckConditions();
    }

    #endregion
}
