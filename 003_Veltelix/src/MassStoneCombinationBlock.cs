/*
 * Drives a panel for combining stones of one class into the next class, four input stones for each
 * output stone. The constructor fixes the stone, the class and the owned count. CreateControls
 * resolves the From and To contexts, runs InitData to build the slider, and subscribes to VIP,
 * resource and stone-provider events that Clean later unsubscribes. Every slider move, resource
 * change or VIP change goes through UpdateCount, which refreshes the shown counts and both prices.
 * Each of the three click handlers checks cost or VIP state, closes the panel and then hands a
 * CombinationStoneData to the callback.
 */
using EZData;
using System;
using System.Collections.Generic;
using System.Linq;
using Data;
using Braredex.Vikings.Server.API.Dictionary;

public class MassStoneCombinationBlock : DynamicControl
{
    /// <summary>
    /// Key under which the chosen slider count is kept in the control's Data, so InitData can
    /// restore it instead of computing a new default.
    /// </summary>
    private const string SELECTED_COUNT_DATA = "selectedCount";

    protected readonly DictionaryInfo.Stone _stone;
    /// <summary>
    /// Largest number of next-class stones the owned stones allow: the owned count divided by four,
    /// with the remainder dropped. Zero means fewer than four are owned, and the counts are then
    /// drawn in the not-enough colour.
    /// </summary>
    protected int _maxStonesCount;
    /// <summary>
    /// Owned stones of the current class. It is shown as the denominator in From.Count and
    /// refreshed by StoneChangedHandler.
    /// </summary>
    protected int _currentStotesCount;
    /// <summary>
    /// Looked up once from the stone. It supplies error messages, instant-craft checks, the craft
    /// time bonus and the change events this block listens to.
    /// </summary>
    protected readonly StoneProvider _provider;
    protected readonly MaterialClassType _materialClassType;
    /// <summary>
    /// Receives the chosen combination after the panel has been closed; each of the three combine
    /// clicks invokes it.
    /// </summary>
    protected readonly ParameterHandler<CombinationStoneData> _callback;

	private readonly Property<StoneCombineContext> _privateFromProperty = new Property<StoneCombineContext>();
	private readonly Property<StoneCombineContext> _privateToProperty = new Property<StoneCombineContext>();
	public readonly VariableContext<SliderContext> SliderEzVariableContext = new VariableContext<SliderContext>(null);
	private readonly Property<string> _privateResourcePriceProperty = new Property<string>();
	private readonly Property<string> _privateResourceTimeProperty = new Property<string>();
	private readonly Property<string> _privateMoneyPriceProperty = new Property<string>();
	private readonly Property<string> _privateMoneyTimeProperty = new Property<string>();
	private readonly Property<bool> _privateCanCombineProperty = new Property<bool>();
	private readonly Property<string> _privateErrorTextProperty = new Property<string>();
	private readonly Property<bool> _privateIsVipInstantCombineEnabledProperty = new Property<bool>();
	private readonly Property<string> _privateVipRemainingTimeProperty = new Property<string>();
	private readonly Property<bool> _privateFreeButtonDisabledProperty = new Property<bool>();
	public MassStoneCombinationBlock(DictionaryInfo.Stone stone, MaterialClassType currentClassType, int count, ParameterHandler<CombinationStoneData> callback)
		:base("BuildingsPanel/RuneShop/Combination/MassStoneCombinationBlock")
	{
        _stone = stone;

        _callback = callback;

        _materialClassType = currentClassType;
        _provider = StoneProvider.GetProviderByStone(stone);

        // Four stones make one stone of the next class, so 10 owned stones give a maximum of 2.
        _maxStonesCount = count / 4;
        _currentStotesCount = count;
	}

    public Property<StoneCombineContext> FromProperty
    {
      get
      {
        return this._privateFromProperty;
      }
    }
    public StoneCombineContext From
    {
      get { return FromProperty.GetValue(); }
      set { FromProperty.SetValue(value); }
    }

    public Property<StoneCombineContext> ToProperty
    {
      get
      {
        return this._privateToProperty;
      }
    }
    public StoneCombineContext To
    {
      get { return ToProperty.GetValue(); }
      set { ToProperty.SetValue(value); }
    }

    public SliderContext Slider
    {
      get { return SliderEzVariableContext.Value; }
      set { SliderEzVariableContext.Value = value; }
    }

    public Property<string> ResourcePriceProperty
    {
      get
      {
        return this._privateResourcePriceProperty;
      }
    }
    public string ResourcePrice
    {
      get { return ResourcePriceProperty.GetValue(); }
      set { ResourcePriceProperty.SetValue(value); }
    }

    public Property<string> ResourceTimeProperty
    {
      get
      {
        return this._privateResourceTimeProperty;
      }
    }
    public string ResourceTime
    {
      get { return ResourceTimeProperty.GetValue(); }
      set { ResourceTimeProperty.SetValue(value); }
    }

    public Property<string> MoneyPriceProperty
    {
      get
      {
        return this._privateMoneyPriceProperty;
      }
    }
    public string MoneyPrice
    {
      get { return MoneyPriceProperty.GetValue(); }
      set { MoneyPriceProperty.SetValue(value); }
    }

    public Property<string> MoneyTimeProperty
    {
      get
      {
        return this._privateMoneyTimeProperty;
      }
    }
    public string MoneyTime
    {
      get { return MoneyTimeProperty.GetValue(); }
      set { MoneyTimeProperty.SetValue(value); }
    }

    public Property<bool> CanCombineProperty
    {
      get
      {
        return this._privateCanCombineProperty;
      }
    }
    public bool CanCombine
    {
      get { return CanCombineProperty.GetValue(); }
      set { CanCombineProperty.SetValue(value); }
    }

    public Property<string> ErrorTextProperty
    {
      get
      {
        return this._privateErrorTextProperty;
      }
    }
    public string ErrorText
    {
      get { return ErrorTextProperty.GetValue(); }
      set { ErrorTextProperty.SetValue(value); }
    }

    public Property<bool> IsVipInstantCombineEnabledProperty
    {
      get
      {
        return this._privateIsVipInstantCombineEnabledProperty;
      }
    }
    public bool IsVipInstantCombineEnabled
    {
      get { return IsVipInstantCombineEnabledProperty.GetValue(); }
      set { IsVipInstantCombineEnabledProperty.SetValue(value); }
    }

    public Property<string> VipRemainingTimeProperty
    {
      get
      {
        return this._privateVipRemainingTimeProperty;
      }
    }
    public string VipRemainingTime
    {
      get { return VipRemainingTimeProperty.GetValue(); }
      set { VipRemainingTimeProperty.SetValue(value); }
    }

    public Property<bool> FreeButtonDisabledProperty
    {
      get
      {
        return this._privateFreeButtonDisabledProperty;
      }
    }
    public bool FreeButtonDisabled
    {
      get { return FreeButtonDisabledProperty.GetValue(); }
      set { FreeButtonDisabledProperty.SetValue(value); }
    }

    public void CancelClick()
    {
        SoundManager.Instance.PlaySoundByName("window_close");        
        PanelManager.Back();
    }

    public void ResourceCombineClick()
    {
        var count = Slider.SelectedCount;
        var resourceCount = DataHelper.GetResourceCount(Braredex.Vikings.Server.API.Dictionary.ResourceType.Stone);
        // Prices come from the level entry of the next class, multiplied by the slider count: a
        // unit price of 100 and a count of 3 give a total of 300.
        var resourcePrice = _stone.Levels[_materialClassType + 1].ResourcePrice.Value * count;

        // When the stone resource falls short, the purchase panel opens for the next-level obtains
        // and the chosen count, and no combination is sent.
        if (resourcePrice > resourceCount)
        {
            PanelManager.OpenResourceBuyPanel(CoreBase.Game.User.CurrentCityId, _stone.GetObtainsByLevel(_materialClassType + 1), count);
        }
        else
        {
            // The panel is closed before the callback runs, so the callback acts after this block
            // has been backed out of.
            PanelManager.Back();
            _callback(new CombinationStoneData(Braredex.Vikings.Server.API.Dictionary.ObtainType.Resource, _stone, _materialClassType, (int)count));
        }
    }

    public void MoneyCombineClick()
    {
        var count = Slider.SelectedCount;
        var money = CoreBase.Game.User.Money;        
        // Same pricing rule as the resource path, but compared with the user's money; a shortfall
        // only opens the not-enough-money dialog.
        var moneyPrice = _stone.Levels[_materialClassType + 1].MoneyPrice.Value * count;

        if (moneyPrice > money)
        {
            PanelManager.OpenNotEnoughtMoneyDialog();
        }
        else
        {
            PanelManager.Back();
            _callback(new CombinationStoneData(Braredex.Vikings.Server.API.Dictionary.ObtainType.Money, _stone, _materialClassType, (int)count));
        }
    }

    public void FreeCombineClick()
    {
        // Without a game, a VIP manager or a status time there is nothing to check against, so the
        // click does nothing.
        if (CoreBase.Game == null || CoreBase.Game.VipStatusManager == null ||
            CoreBase.Game.VipStatusManager.StatusTime == null)
        {
            return;
        }

        // A VIP status that disables free acceleration also blocks the free combine.
        if (CoreBase.Game.VipStatusManager.StatusTime.FreeAccelerateDisabled())
        {
            return;
        }

        PanelManager.Back();
        _callback(new CombinationStoneData(Braredex.Vikings.Server.API.Dictionary.ObtainType.Vip, _stone, _materialClassType, (int)Slider.SelectedCount));
    }

    public override Point PreferableSize
    {
        get
        {
            // The layout size depends on whether the free VIP option is shown. UpdateCount calls
            // ParentPanel.Update when that flag flips, so this size is read again.
            PreferableSizeController.SetParameter("byFree", IsVipInstantCombineEnabled);
            return base.PreferableSize;
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        // Both contexts must exist before InitData, because UpdateCount writes their Count text;
        // To is built for the next class.
        From = IoCSetup.Resolve<StoneCombineContext>(_stone, _materialClassType, this);
        To = IoCSetup.Resolve<StoneCombineContext>(_stone, _materialClassType + 1, this);

        InitData();

        // Each subscription here is matched by an unsubscription in Clean.
        CoreBase.Server.VipStatus.Changed += VipStatusChangedHandler;

        CoreBase.Game.CityManager.ResourcesChanged += ResourcesChangedHandler;
        _provider.AddCraftChangedListener(StoneCraftChangedHandler);
        _provider.AddChangedListener(StoneChangedHandler);

    }

    protected void InitData()
    {
        int selectedCount = 0;

        // On the first build the default is GetMaxEnoughCount. Afterwards the stored value is
        // reused, which also keeps the user's choice across rebuilds from StoneChangedHandler.
        if (!Data.Contain(SELECTED_COUNT_DATA))
        {
            selectedCount = GetMaxEnoughCount();
            Data.Set(SELECTED_COUNT_DATA, selectedCount);
        }
        else
        {
            selectedCount = Data.Get<int>(SELECTED_COUNT_DATA);
        }

        Slider = new SliderContext();
        // A fresh slider is made on each call, with _maxStonesCount as its upper value and
        // UpdateCount as its change callback. The third argument is 1, or 0 when no combination is
        // possible.
        Slider.Init(selectedCount, _maxStonesCount, Math.Min(_maxStonesCount, 1), this, UpdateCount);

        UpdateCount();
        UpdateCombineAvailability();
    }

    public override void Clean()
    {
        base.Clean();

        // Slider is disposed only when InitData has set it.
        if (Slider != null)
            Slider.Dispose();

        CoreBase.Server.VipStatus.Changed -= VipStatusChangedHandler;
        CoreBase.Game.CityManager.ResourcesChanged -= ResourcesChangedHandler;
        _provider.RemoveCraftChangedListener(StoneCraftChangedHandler);
        _provider.RemoveChangedListener(StoneChangedHandler);
    }

    protected void UpdateCombineAvailability()
    {
        // A null message from the provider means the combination is allowed. Any text is shown as
        // the error and turns CanCombine off.
        ErrorText = _provider.CombineErrorMessage(_stone, _materialClassType);
        CanCombine = ErrorText == null;
    }

    protected int GetMaxEnoughCount()
    {
        // When instant craft is available, the resource cost does not limit the count, so the full
        // maximum is returned.
        if (_provider.CanInstantCraft(_materialClassType + 1))
        {
            return _maxStonesCount;
        }

        long resources = DataHelper.GetResourceCount(Braredex.Vikings.Server.API.Dictionary.ResourceType.Stone);
        long resourcesPerOne = _stone.Levels[_materialClassType + 1].ResourcePrice.Value;
        
        // Integer division: 1000 stone resource at 300 each gives 3.
        return (int)(resources / resourcesPerOne);
    }

    protected virtual void UpdateCount()
    {
        // The count used for prices and storage is never below 1, even when the slider is at zero.
        int count = Math.Max((int)Slider.SelectedCount, 1);
        Data.Set(SELECTED_COUNT_DATA, count);

        // The previous flag is kept so that the parent panel is updated only when the free option
        // appears or disappears, because that changes PreferableSize.
        var isVipInstantCombineEnabled = IsVipInstantCombineEnabled;
        IsVipInstantCombineEnabled = _provider.CanInstantCraft(_materialClassType + 1);

        if (isVipInstantCombineEnabled != IsVipInstantCombineEnabled)
            ParentPanel.Update();        

        string notEnoughColor = _maxStonesCount == 0 ? NotEnoughTextColor() : ResourcesTextColor();

        // From shows the stones consumed (the slider count times four, at least 4) against the
        // owned total. With a count of 2 and 9 owned it reads x8/9, with the 9 coloured.
        From.Count = string.Format("x{0}/{1}",
            Helper.FormatNumberWithSeparator(Math.Max(Slider.SelectedCount, 1)*4),
            notEnoughColor + Helper.FormatNumberWithSeparator(_currentStotesCount) + "[-]");
        To.Count = notEnoughColor + string.Format("x{0}", Helper.FormatNumberWithSeparator(Slider.SelectedCount)) + "[-]";

        UpdateResourcePrice(count);
        UpdateMoneyPrice(count);
    }

    protected virtual string ResourcesTextColor()
    {
        return "[FFE49C]";
    }

    protected virtual string NotEnoughTextColor()
    {
        return "[FF0000]";
    }

    private void UpdateResourcePrice(int count)
    {
        long resources = DataHelper.GetResourceCount(Braredex.Vikings.Server.API.Dictionary.ResourceType.Stone);
        long resourcesPrice = _stone.Levels[_materialClassType + 1].ResourcePrice.Value * count;

        // Total time scales with the count, is shortened by the provider's percentage bonus, and
        // is rounded up: 60 seconds times 3 with a bonus of 50 gives 180 / 1.5 = 120.
        int time = (int)Math.Ceiling(_stone.Levels[_materialClassType + 1].Time * count / (1 + (_provider.CraftTimeBonus / 100.0)));


        // Only the resource price turns to the not-enough colour, and only when the total is more
        // than the stone resource held.
        ResourcePrice = ((resourcesPrice > resources) ? NotEnoughTextColor() : ResourcesTextColor()) + Helper.ConvertIntNumberToString(resourcesPrice) + "[-]";

        ResourceTime = Helper.SecondsToString(time);
    }

    private void UpdateMoneyPrice(int count)
    {
        long moneyPrice = _stone.Levels[_materialClassType + 1].MoneyPrice.Value * count;
        // When the VIP instant combine is available, the shown money price is zero. The money time
        // is always shown as zero seconds.
        if (IsVipInstantCombineEnabled)
        {
            moneyPrice = 0;
        }
        MoneyPrice = ResourcesTextColor() + Helper.ConvertIntNumberToString(moneyPrice) + "[-]";        
        MoneyTime = Helper.SecondsToString(0);
    }

    private void ResourcesChangedHandler()
    {
        UpdateCount();
    }

    private void StoneCraftChangedHandler(UpdateTypes type, string data)
    {
        // Only removal updates re-check combine availability; every other update type is ignored.
        if (type != UpdateTypes.Remove)
            return;

        UpdateCombineAvailability();
    }

    void StoneChangedHandler()
    {
        // Rereads the owned count for this class, recomputes the maximum, stores the count under
        // "count" in Data and rebuilds the slider through InitData.
        var data = _provider.GetStoneData(_stone.Type);
        _currentStotesCount = data.Classes[_materialClassType];
        _maxStonesCount = _currentStotesCount / 4;
        Data.Set("count", _currentStotesCount);
        InitData();
    }

    private void VipStatusChangedHandler(UpdateTypes type, VipStatusEventData data)
    {
        UpdateCount();
    }

    protected override void FrameUpdate()
    {
        base.FrameUpdate();

        // The remaining VIP time and the free button state are refreshed every frame, but only
        // while the free option is shown.
        if (!IsVipInstantCombineEnabled)
            return;

        if (CoreBase.Game == null || CoreBase.Game.VipStatusManager == null ||
            CoreBase.Game.VipStatusManager.StatusTime == null)
        {
            return;
        }        

        VipRemainingTime = Helper.SecondsToString(CoreBase.Game.VipStatusManager.StatusTime.RemainingTime);
        // The free button is disabled when combining is blocked or the VIP manager reports too
        // little remaining time.
        FreeButtonDisabled = !CanCombine || CoreBase.Game.VipStatusManager.IsNotEnoughTimeToUseVip;
    }
}
