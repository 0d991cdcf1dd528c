/*
 * Shows how much hero energy is missing for an attack on a monster location and counts down until
 * it is restored. CreateControls reads the provider, the location and the multi-hit flag from the
 * panel data, decides whether even full energy is too little, and subscribes to SpellPowerChanged.
 * On each energy change, and on each frame while waiting can help, UpdateTime recomputes the
 * shortfall, resets the timer when the shortfall changes, counts it down and closes the enclosing
 * panel once nothing is missing. Clean removes the subscription, and the shop button goes to the
 * hero or counselor energy store depending on the location kind.
 */
using UnityEngine;
using Braredex.Vikings.Server.API.Dictionary;

using Data;
using static Language;
using EZData;
using DictionaryInfo;
using Braredex.Vikings.Server.API;

internal class NotEnoughPowerBlock : DynamicControl
{
    #region Fields

    private CompetitionMonsterData _monsterData;
    /// <summary>
    /// Doubles the required energy in NeedSpellPower and switches the error and shop texts.
    /// </summary>
    private bool _multiHit;
    private WorldLocationData _locationData;
    private HumanDataProvider _provider;
    /// <summary>
    /// Seconds left until the shortfall is restored, lowered by the frame time on each UpdateTime
    /// call.
    /// </summary>
    private float _restoreTimer;
    /// <summary>
    /// The shortfall seen on the previous update; the timer is recomputed only when it changes. It
    /// starts at 0, so a first shortfall of 0 never sets the timer, though in that case the panel
    /// closes anyway.
    /// </summary>
    private int _lastEnergyValue;

    #endregion
    #region Properties

    private readonly Property<string> _privateErrorText1Property = new Property<string>();

    private readonly Property<string> _privateErrorText2Property = new Property<string>();

    private readonly Property<string> _privateEnergyCountProperty = new Property<string>();

    private readonly Property<string> _privateTimeTextProperty = new Property<string>();

    private readonly Property<string> _privateShopTextProperty = new Property<string>();

    private readonly Property<string> _privateShopBtnTextProperty = new Property<string>();

    private readonly Property<string> _privateCloseUpBtnTextProperty = new Property<string>();

    private readonly Property<bool> _privateMaxSpellPowerLessProperty = new Property<bool>();

    private readonly Property<int> _privateLocationKindProperty = new Property<int>();

    private readonly Property<bool> _privateMultiHitProperty = new Property<bool>();

    public NotEnoughPowerBlock() : base("Monsters/NotEnoughEnergyControl")
    {
    }

    public Property<string> ErrorText1Property
    {
        get { return _privateErrorText1Property; }
    }

    public string ErrorText1
    {
        get { return ErrorText1Property.GetValue(); }
        set { ErrorText1Property.SetValue(value); }
    }

    public Property<string> ErrorText2Property
    {
        get { return _privateErrorText2Property; }
    }

    public string ErrorText2
    {
        get { return ErrorText2Property.GetValue(); }
        set { ErrorText2Property.SetValue(value); }
    }

    public Property<string> EnergyCountProperty
    {
        get { return _privateEnergyCountProperty; }
    }

    public string EnergyCount
    {
        get { return EnergyCountProperty.GetValue(); }
        set { EnergyCountProperty.SetValue(value); }
    }

    public Property<string> TimeTextProperty
    {
        get { return _privateTimeTextProperty; }
    }

    public string TimeText
    {
        get { return TimeTextProperty.GetValue(); }
        set { TimeTextProperty.SetValue(value); }
    }

    public Property<string> ShopTextProperty
    {
        get { return _privateShopTextProperty; }
    }

    public string ShopText
    {
        get { return ShopTextProperty.GetValue(); }
        set { ShopTextProperty.SetValue(value); }
    }

    public Property<string> ShopBtnTextProperty
    {
        get { return _privateShopBtnTextProperty; }
    }

    public string ShopBtnText
    {
        get { return ShopBtnTextProperty.GetValue(); }
        set { ShopBtnTextProperty.SetValue(value); }
    }

    public Property<string> CloseUpBtnTextProperty
    {
        get { return _privateCloseUpBtnTextProperty; }
    }

    public string CloseUpBtnText
    {
        get { return CloseUpBtnTextProperty.GetValue(); }
        set { CloseUpBtnTextProperty.SetValue(value); }
    }

    public Property<bool> MaxSpellPowerLessProperty
    {
        get { return _privateMaxSpellPowerLessProperty; }
    }

    public bool MaxSpellPowerLess
    {
        get { return MaxSpellPowerLessProperty.GetValue(); }
        set { MaxSpellPowerLessProperty.SetValue(value); }
    }

    public Property<int> LocationKindProperty
    {
        get { return _privateLocationKindProperty; }
    }

    public int LocationKind
    {
        get { return LocationKindProperty.GetValue(); }
        set { LocationKindProperty.SetValue(value); }
    }

    public Property<bool> MultiHitProperty
    {
        get { return _privateMultiHitProperty; }
    }

    public bool MultiHit
    {
        get { return MultiHitProperty.GetValue(); }
        set { MultiHitProperty.SetValue(value); }
    }

    #endregion
    #region Events handlers

    public void ShopClick()
    {
        // Closes this dialog before opening the store, so the store is not stacked on top of it.
        PanelManager.Back();

        SoundManager.Instance.PlaySoundByName("click_base");

        // Kind 1 opens the hero store. Any other kind passes HumanData cast with "as", which gives
        // null when the human is not a CounselorData.
        if (LocationKind == 1)
            PanelManager.ShowHeroSpellPowerItems();
        else
            PanelManager.ShowCounselorSpellPowerItems(_provider.HumanData as CounselorData);
    }

    public void CloseClick()
    {
        SoundManager.Instance.PlaySoundByName("click_base");
        PanelManager.Back();
    }

    #endregion

    #region Overrides of DynamicControl

    public override void Clean()
    {
        // Detaches from the provider so it stops calling UpdateTime on a cleaned-up control.
        _provider.SpellPowerChanged -= HeroSpellPowerChangedHandler;
        base.Clean();
    }

    public override Point PreferableSize
    {
        get
        {
            // The preferred size depends on MaxSpellPowerLess, so the flag is handed to the size
            // controller before the base class computes the size.
            _preferableSizeController.SetParameter("MaxSpellPowerLess", MaxSpellPowerLess);
            return base.PreferableSize;
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        _provider = Data.HumanProvider;
        _locationData = Data.Get<WorldLocationData>("locationData");
        _monsterData = CoreBase.Game.CompetitionsManager.GetMonsterInformation(_locationData.Data.MonsterId, _locationData.Data.MonsterTimeId);
        _multiHit = Data.Get<bool>("multiHit");

        LocationKind = (int)_locationData.Data.LocationKind;

        MultiHit = _multiHit;

        // True when the requirement exceeds the maximum energy: needing 120 with a maximum of 100
        // means waiting cannot help, so FrameUpdate skips the countdown.
        MaxSpellPowerLess = NeedSpellPower > _provider.SpellPowerMax;

        ErrorText1 = MultiHit ? Message.YouMustAddHeroEnergy : InvadersReport_Dialog.NeedMoreEnergyForAttack;
        ErrorText2 = InvadersReport_Dialog.EnergyRestoreIn;

        // Run once before subscribing so the energy count and time text are filled in when the
        // control opens.
        HeroSpellPowerChangedHandler();
        _provider.SpellPowerChanged += HeroSpellPowerChangedHandler;

        ShopText = MultiHit ? Message.YouCanPurchaseHeroEnergy : InvadersReport_Dialog.BuyEnergyInStore;
        ShopBtnText = Common.Store;
        CloseUpBtnText = Common.Close;
    }

    protected override void FrameUpdate()
    {
        base.FrameUpdate();
        // No countdown while the maximum is too low, because regeneration can never cover the
        // requirement.
        if (!MaxSpellPowerLess)
        {
            UpdateTime();
        }
    }

    #endregion

    private void UpdateTime()
    {
        // Example: a requirement of 30 with 12 current energy gives a shortfall of 18; a zero or
        // negative value means enough energy.
        int energyLack = NeedSpellPower - _provider.SpellPower;

        // Resetting only on a change lets the countdown keep running between energy ticks instead
        // of restarting every frame.
        if (_lastEnergyValue != energyLack)
        {
            _restoreTimer = _provider.GetRestoreTimeFromCurrEnergy(energyLack);
            _lastEnergyValue = energyLack;
        }

        _restoreTimer -= Time.deltaTime;

        EnergyCount = Helper.FormatNumberWithSeparator(energyLack);
        TimeText = Helper.SecondsToString(_restoreTimer);

        // The block sits inside a ModalBackground inside the panel (see NotEnoughPowerPanel), so
        // Parent.Parent is the dialog that gets closed once energy suffices.
        if (energyLack <= 0 && Parent != null && Parent.Parent != null)
        {
            PanelManager.Close((DynamicPanel)Parent.Parent);
        }
    }

    private int NeedSpellPower
    {
        get
        {
            // Energy per hit (computed with the third argument set to true), doubled for a
            // multi-hit: 15 per hit gives 30 for a multi-hit attack.
            return DataHelper.GetHeroPowerPerHit(_locationData, _provider, true)
                * (_multiHit ? 2 : 1);
        }
    }

    private void HeroSpellPowerChangedHandler()
    {
        UpdateTime();
    }
}
