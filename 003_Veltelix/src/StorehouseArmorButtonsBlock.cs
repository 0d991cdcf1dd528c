/*
 * Drives the equip or take-off button and the dismantle button for one armor piece in the
 * storehouse. CreateControls reads the armor and an ArmorHumanDataProvider from Data and
 * subscribes to provider, craft and march events; Clean unsubscribes the same handlers, so the two
 * lists must stay paired. The shared state is _armorData and _isEquiped, which handlers refresh
 * from the provider's equipped list before calling UpdateView to re-enable buttons and swap the
 * equip text. Equip and TakeOff send requests through HumanProvider and set _waiting until the
 * server's Waiting event fires.
 */
using Braredex.Vikings.Server.API.Dictionary;

public class StorehouseArmorButtonsBlock : DynamicControl
{
    #region Variables

    private UIButton _destroyButton;
    private UIButton _equipButton;
    /// <summary>
    /// Set when a request is sent and cleared by OnWaiting. While it is set, equip, take-off and
    /// dismantle clicks are ignored.
    /// </summary>
    protected bool _waiting;
    /// <summary>
    /// True when _armorData's UniqueId is in the current human's equipped list. It selects the
    /// button text and which enable rules apply.
    /// </summary>
    protected bool _isEquiped;
    protected Data.ArmorData _armorData;
    protected ArmorHumanDataProvider _armorHumanProvider;

    #endregion

    #region Properties

    private readonly EZData.Property<string> _privateEquipTextProperty = new EZData.Property<string>();

    public EZData.Property<string> EquipTextProperty
    {
        get { return _privateEquipTextProperty; }
    }

    public string EquipText
    {
        get { return EquipTextProperty.GetValue(); }
        set { EquipTextProperty.SetValue(value); }
    }

    /// <summary>
    /// Holds the human whose equipment is shown, and is replaced when the provider reports another
    /// human.
    /// </summary>
    private readonly EZData.VariableContext<HumanDataProvider> HumanProviderEzVariableContext = new EZData.VariableContext<HumanDataProvider>(null);

    public HumanDataProvider HumanProvider
    {
        get { return HumanProviderEzVariableContext.Value; }
        set { HumanProviderEzVariableContext.Value = value; }
    }

    #endregion

    #region API event handlers

    private void ArmorHumanChangedHandler(HumanDataProvider humanProvider)
    {
        HumanProvider = humanProvider;
    }

    /// <summary>
    /// Only the armor whose UniqueId matches this block's matters. Its fresh data replaces the
    /// stored copy and the item is treated as not worn.
    /// </summary>
    private void CraftManagerOnArmorChanged(UpdateTypes v1, Data.ArmorData data)
    {
        if (data.UniqueId != _armorData.UniqueId)
        {
            return;
        }
        _armorData = data;
        _isEquiped = false;
        UpdateView();
    }

    /// <summary>
    /// On a general provider change, the worn state is recomputed. If the armor is worn, its data
    /// is replaced by the equipped copy, and the view is refreshed.
    /// </summary>
    private void HumanChangedHandler()
    {
        _isEquiped = IsEquiped();
        UpdateArmor();
        UpdateView();
    }

    private void HumanArmorChangedHandler()
    {
        _isEquiped = IsEquiped();
        UpdateArmor();
    }

    /// <summary>
    /// On a UniqueId match, it takes the equipped copy as current and marks it worn. It never sets
    /// _isEquiped to false, so callers reset it first.
    /// </summary>
    protected virtual void UpdateArmor()
    {
        foreach (var item in HumanProvider.EquipArmors.List)
        {
            if (item.UniqueId == _armorData.UniqueId)
            {
                _armorData = item;
                _isEquiped = true;
                UpdateView();
            }
        }
    }

    #endregion

    public StorehouseArmorButtonsBlock() : base("BuildingsPanel/Jewelry/Inlay/JewelButtons")
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        _armorHumanProvider = Data.Get<ArmorHumanDataProvider>("armorHumanProvider");
        _armorHumanProvider.HumanChanged += ArmorHumanChangedHandler;
        _armorHumanProvider.Changed += HumanChangedHandler;
        _armorHumanProvider.ArmorChanged += HumanArmorChangedHandler;
        // HumanProvider and _armorData must both be set before IsEquiped, which reads both of
        // them.
        HumanProvider = _armorHumanProvider.HumanProvider;
        _armorData = Data.ArmorData;
        _isEquiped = IsEquiped();
        UpdateView();
        // These global manager subscriptions are removed in Clean. Without that call, the managers
        // keep invoking this block's handlers.
        CoreBase.Game.CraftManager.ArmorChanged += CraftManagerOnArmorChanged;
        CoreBase.Game.MarchManager.ForeignMarchChanged += MarchManagerOnForeignMarchChanged;
    }

    public override void Clean()
    {
        base.Clean();
        _armorHumanProvider.HumanChanged -= ArmorHumanChangedHandler;
        _armorHumanProvider.Changed -= HumanChangedHandler;
        _armorHumanProvider.ArmorChanged -= HumanArmorChangedHandler;
        CoreBase.Game.CraftManager.ArmorChanged -= CraftManagerOnArmorChanged;
        CoreBase.Game.MarchManager.ForeignMarchChanged -= MarchManagerOnForeignMarchChanged;
    }

    #region Methods

    private void MarchManagerOnForeignMarchChanged(UpdateTypes v1, System.Collections.Generic.List<string> v2)
    {
        UpdateView();
    }

    protected void UpdateView()
    {
        // Handlers can fire before the prefab instance exists or after it is gone, and in that
        // case nothing is touched.
        if (Instance == null)
        {
            return;
        }
        UpdateButtons();
        EquipText = _isEquiped
            ? HumanProvider.TextProvider.ArmorTakeOffButton
            : HumanProvider.TextProvider.ArmorEquipButton;
    }

    protected virtual void UpdateButtons()
    {
        // Buttons are looked up again on each refresh. If the prefab lacks either one, nothing
        // changes.
        _destroyButton = FindAndGetComponent<UIButton>("Destroy");
        _equipButton = FindAndGetComponent<UIButton>("Equip");
        if (_destroyButton == null || _equipButton == null)
        {
            return;
        }
        // With no human selected, equipping is disabled but dismantling stays possible.
        if (HumanProvider.HumanData == null)
        {
            _equipButton.isEnabled = false;
            _destroyButton.isEnabled = true;
            return;
        }

        DictionaryInfo.Armor armorInfo = CoreBase.Game.Dictionary.Armors[_armorData.Id];
        if (_isEquiped)
        {
            // A worn item can be taken off unless the human is busy. Dismantling it also requires
            // the armor to be destroyable.
            _equipButton.isEnabled = !HumanProvider.IsBusy;
            _destroyButton.isEnabled = !HumanProvider.IsBusy && armorInfo.Destroyable;
        }
        else
        {
            _destroyButton.isEnabled = armorInfo.Destroyable;
            // An unworn item can be equipped only when the hero level reaches MinHeroLevel and the
            // slot from GetSlotId is available. For example, level 9 against MinHeroLevel 10
            // leaves the button disabled.
            _equipButton.isEnabled = HumanProvider.Level >= armorInfo.MinHeroLevel &&
                                     HumanProvider.IsAvailableArmorSlot(GetSlotId());
        }
    }

    public void EquipClick()
    {
        if (_isEquiped)
        {
            SoundManager.Instance.PlaySoundByName("remove_thing");
            TakeOff();
        }
        else
        {
            SoundManager.Instance.PlaySoundByName("dress_thing");
            Equip();
        }
    }

    private bool IsEquiped()
    {
        var equippedArmorsList = HumanProvider.EquipArmors.List;
        // Matching is by UniqueId rather than dictionary Id, so two pieces of the same armor type
        // are told apart.
        for (int i = equippedArmorsList.Count - 1; i >= 0; i--)
        {
            if (equippedArmorsList[i].UniqueId == _armorData.UniqueId)
            {
                return true;
            }
        }
        return false;
    }

    private void TakeOff()
    {
        if (_waiting)
        {
            return;
        }
        _waiting = true;
        Server.BasePlugin.Waiting += OnWaiting;
        HumanProvider.RemoveArmor(CoreBase.Game.User.CurrentCityId, GetSlotId());
    }

    private void Equip()
    {
        if (_waiting)
        {
            return;
        }
        int slotId = GetSlotId();
        DictionaryInfo.Armor info = CoreBase.Game.Dictionary.Armors[_armorData.Id];
        // The enable checks from UpdateButtons are repeated here, so an invalid click still sends
        // nothing.
        if (info.MinHeroLevel > HumanProvider.Level)
        {
            return;
        }

        if (!HumanProvider.IsAvailableArmorSlot(slotId))
        {
            return;
        }

        // A busy human gets an alert dialog instead of a request, and the dialog's button goes
        // back through PanelManager.Back.
        if (HumanProvider.State == HumanState.Busy)
        {
            PanelManager.OpenAlertDialog(string.Empty, HumanProvider.TextProvider.CannotChangeArmorWhileHumanBusyAlert, PanelManager.Back, Language.Common.Close);
            return;
        }

        // The flag and the Waiting subscription are set only after every check passes, so a
        // rejected click never blocks later ones.
        _waiting = true;
        Server.BasePlugin.Waiting += OnWaiting;
        HumanProvider.AddArmor(CoreBase.Game.User.CurrentCityId, slotId, _armorData.Key);
        // When the panel was opened with "retunToHeroScreen" set, two panels are popped right
        // after the request is sent.
        if (Data.Get<bool>("retunToHeroScreen"))
        {
            PanelManager.Back();
            PanelManager.Back();
        }
    }

    /// <summary>
    /// Any Waiting event clears the flag and detaches this handler, so each request is released by
    /// one callback.
    /// </summary>
    private void OnWaiting(string v1, CommandWaitingType v2, int v3)
    {
        _waiting = false;
        Server.BasePlugin.Waiting -= OnWaiting;
    }

    /// <summary>
    /// The slot is chosen in order: the armor's own nonzero SlotId, then a nonzero "slotId" from
    /// Data. Otherwise it comes from the protection type: helmet 1, breastplate 2, boots 3, shield
    /// 4, and any other type 1.
    /// </summary>
    protected int GetSlotId()
    {
        if (_armorData.SlotId != 0)
        {
            return _armorData.SlotId;
        }

        int slotId = Data.Get<int>("slotId");
        if (slotId != 0)
        {
            return slotId;
        }

        DictionaryInfo.Armor info = CoreBase.Game.Dictionary.Armors[_armorData.Id];
        slotId = 1;
        switch (info.ProtectionType)
        {
            case ProtectionType.Helmet:
                slotId = 1;
                break;
            case ProtectionType.Breastplate:
                slotId = 2;
                break;
            case ProtectionType.Boots:
                slotId = 3;
                break;
            case ProtectionType.Shield:
                slotId = 4;
                break;
            case ProtectionType.Amulet:
                // Amulets use slot 5 if it is free, otherwise slot 6 if that is free, and slot 5
                // when both are taken. For example, only slot 5 worn gives slot 6.
                var equippedArmorsList = HumanProvider.EquipArmors;
                bool freeAmulet = true;
                bool freeAmulet2 = true;
                for (int i = 0; i < equippedArmorsList.Count; i++)
                {
                    Data.ArmorData equipArmor = equippedArmorsList[i];
                    if (equipArmor.SlotId == 5)
                    {
                        freeAmulet = false;
                    }
                    if (equipArmor.SlotId == 6)
                    {
                        freeAmulet2 = false;
                    }
                }
                if (!freeAmulet && !freeAmulet2)
                {
                    slotId = 5;
                }
                else if (freeAmulet)
                {
                    slotId = 5;
                }
                else if (freeAmulet2)
                {
                    slotId = 6;
                }
                break;
            default:
                slotId = 1;
                break;
        }
        return slotId;
    }

    public void JewelShopClick()
    {
        SoundManager.Instance.PlaySoundByName("click_base");
        PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<JewelryGetJewelAndRuneInfoDialog>());
    }

    public void DestroyClick()
    {
        if (_waiting)
        {
            return;
        }
        SoundManager.Instance.PlaySoundByName("click_base");
        // The confirmation text depends on the armor category and on whether gems are inlaid,
        // which is a nonzero StonesCount.
        string message = string.Empty;
        ArmorCategory category = CoreBase.Game.Dictionary.Armors[_armorData.Id].Category;
        switch (category)
        {
            case ArmorCategory.Special:
                message = _armorData.StonesCount == 0
                    ? Language.ClanCity.AfterSpecialEquipmentDismantled
                    : Language.ClanCity.YouDsmantleSpecialEquipmentThatInlaidGems;
                break;
            case ArmorCategory.Relic:
                message = _armorData.StonesCount == 0
                    ? Language.Advisor.ShamanEquipmentDismantled
                    : Language.Advisor.DismantleShamansIncrustedStonesRune;
                break;
            default:
                message = _armorData.StonesCount == 0
                    ? Language.ArmorsMoreDetailed_Dialog.AfterDestructionItemYouWillBeRefundedPartiallyOfMaterials
                    : Language.Message.DismantleEquipmentInlaidGems;
                break;
        }
        // The dialog receives the worn flag and the human, along with the armor and the chosen
        // message.
        PanelManager.ShowDisassembleDialog(_armorData, message, _isEquiped, HumanProvider);
    }

    #endregion
}
