/*
 * Shows one counselor's equipment card and keeps it in sync with the counselor manager. The card
 * has bindable fields for the model, name, quality, level and several flags, three progress-bar
 * contexts and six armor slot contexts. CreateControls looks up the player's data for this
 * counselor in the current city, which is null while it is not obtained, then builds the child
 * contexts, subscribes to five manager events and fills every field through UpdateData. Clean
 * removes those subscriptions and cleans the children. Event handlers ignore other counselors,
 * swap in the new data and refresh. Clicks either send an activation request or open dialogs, the
 * council panel, the forge or the counselor inventory.
 */
using UnityEngine;
using System.Collections.Generic;
using DictionaryInfo;
using Braredex.Vikings.Server.API.Counselor;
using EZData;

public class CounselorEquipmentBlock : DynamicControl
{
    /// <summary>
    /// Looked up by indexer in the constructor, so the id is expected to exist in the dictionary.
    /// It supplies the static values: name, model, start and max quality.
    /// </summary>
    protected DictionaryInfo.Counselor _counselor;
    /// <summary>
    /// Null means the player has not obtained this counselor. UpdateData and the slot handler treat
    /// null that way, and the change handlers replace this reference.
    /// </summary>
    protected Data.CounselorData _counselorData;

    public CounselorEquipmentBlock(int counselorId) : base("Counselor/CounselorEquipmentBlock")
    {
        _counselor = CoreBase.Game.Dictionary.Counselors[counselorId];
    }

    /// <summary>
    /// Each Property field below has a public accessor for binding and a plain get/set wrapper that
    /// reads or writes the same property.
    /// </summary>
    private readonly Property<Sprite> _privateCounselorModelProperty = new Property<Sprite>();

    public Property<Sprite> CounselorModelProperty
    {
        get
        {
            return _privateCounselorModelProperty;
        }
    }

    public Sprite CounselorModel
    {
        get
        {
            return CounselorModelProperty.GetValue();
        }

        set
        {
            CounselorModelProperty.SetValue(value);
        }
    }

    private readonly Property<string> _privateNameProperty = new Property<string>();

    public Property<string> NameProperty
    {
        get
        {
            return _privateNameProperty;
        }
    }

    public string Name
    {
        get
        {
            return NameProperty.GetValue();
        }

        set
        {
            NameProperty.SetValue(value);
        }
    }

    private readonly Property<string> _privateQualityProperty = new Property<string>();

    public Property<string> QualityProperty
    {
        get
        {
            return _privateQualityProperty;
        }
    }

    public string Quality
    {
        get
        {
            return QualityProperty.GetValue();
        }

        set
        {
            QualityProperty.SetValue(value);
        }
    }

    private readonly Property<int> _privateLevelProperty = new Property<int>();

    public Property<int> LevelProperty
    {
        get
        {
            return _privateLevelProperty;
        }
    }

    public int Level
    {
        get
        {
            return LevelProperty.GetValue();
        }

        set
        {
            LevelProperty.SetValue(value);
        }
    }

    /// <summary>
    /// True when the shown quality equals the dictionary MaxQuality. The shown quality is the
    /// player's quality, or StartQuality if the counselor is not obtained.
    /// </summary>
    private readonly Property<bool> _privateIsMaxQualityProperty = new Property<bool>();

    public Property<bool> IsMaxQualityProperty
    {
        get
        {
            return _privateIsMaxQualityProperty;
        }
    }

    public bool IsMaxQuality
    {
        get
        {
            return IsMaxQualityProperty.GetValue();
        }

        set
        {
            IsMaxQualityProperty.SetValue(value);
        }
    }

    private readonly Property<bool> _privateIsActivatedProperty = new Property<bool>();

    public Property<bool> IsActivatedProperty
    {
        get
        {
            return _privateIsActivatedProperty;
        }
    }

    public bool IsActivated
    {
        get
        {
            return IsActivatedProperty.GetValue();
        }

        set
        {
            IsActivatedProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Reflects the city's active-counselor state, not this counselor. It is true whenever that
    /// state is Counciling.
    /// </summary>
    private readonly Property<bool> _privateIsActiveBusyProperty = new Property<bool>();

    public Property<bool> IsActiveBusyProperty
    {
        get
        {
            return _privateIsActiveBusyProperty;
        }
    }

    public bool IsActiveBusy
    {
        get
        {
            return IsActiveBusyProperty.GetValue();
        }

        set
        {
            IsActiveBusyProperty.SetValue(value);
        }
    }

    private readonly Property<bool> _privateIsObtainedProperty = new Property<bool>();

    public Property<bool> IsObtainedProperty
    {
        get
        {
            return _privateIsObtainedProperty;
        }
    }

    public bool IsObtained
    {
        get
        {
            return IsObtainedProperty.GetValue();
        }

        set
        {
            IsObtainedProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Written only while the counselor is obtained. Otherwise it keeps its previous value, which
    /// starts as the default false.
    /// </summary>
    private readonly Property<bool> _privateIsMaxLevelProperty = new Property<bool>();

    public Property<bool> IsMaxLevelProperty
    {
        get
        {
            return _privateIsMaxLevelProperty;
        }
    }

    public bool IsMaxLevel
    {
        get
        {
            return IsMaxLevelProperty.GetValue();
        }

        set
        {
            IsMaxLevelProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Set by UpdateUpgradeMarker from the state of the other counselors; this counselor is
    /// skipped.
    /// </summary>
    private readonly Property<bool> _privateIsSomeoneCanUpgradedProperty = new Property<bool>();

    public Property<bool> IsSomeoneCanUpgradedProperty
    {
        get
        {
            return _privateIsSomeoneCanUpgradedProperty;
        }
    }

    public bool IsSomeoneCanUpgraded
    {
        get
        {
            return IsSomeoneCanUpgradedProperty.GetValue();
        }

        set
        {
            IsSomeoneCanUpgradedProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Filled in CreateControls with six slot contexts numbered 1 to 6.
    /// </summary>
    private readonly EZData.Collection<CounselorArmorSlotContext> _privateArmorSlots = new EZData.Collection<CounselorArmorSlotContext>(false);

    public EZData.Collection<CounselorArmorSlotContext> ArmorSlots
    {
        get
        {
            return _privateArmorSlots;
        }
    }

    /// <summary>
    /// Resolved in CreateControls and null before it runs. UpdateData and Clean dereference them,
    /// so both depend on CreateControls having run first.
    /// </summary>
    public CounselorExpProgressBarContext Exp { get; private set; }
    public CounselorSpellPowerProgressBarContext SpellPower { get; private set; }
    public CounselorFragmentsProgressBarContext Fragments { get; private set; }

    /// <summary>
    /// Does not change IsActivated itself. The flags are refreshed only when the manager events
    /// handled below fire.
    /// </summary>
    public void ActivateClick()
    {
        var activeCounselor = CoreBase.Game.User.CurrentCity.ActiveCounselor;
        // Activation is refused while any counselor is active and its state is Counciling. In that
        // case a dialog explains it and no request is sent.
        if (activeCounselor != null &&
            CoreBase.Game.User.CurrentCity.ActiveCounselorState ==
            CounselorStateType.Counciling)
        {
            PanelManager.OpenCannotActivateCounselorDialog();
            return;
        }

        SoundManager.Instance.PlaySoundByName("click_base");
        CoreBase.Server.Counselor.ActivateCounselor(
            CoreBase.Game.User.CurrentCityId, _counselor.Id);
    }

    public void HowToObtainClick()
    {
        SoundManager.Instance.PlaySoundByName("click_base");
        PanelManager.OpenCounselorObtainInfoDialog(_counselor.Id);
    }

    /// <summary>
    /// Opens the council building's panel with the argument 1. If no council building is found, the
    /// click does nothing.
    /// </summary>
    public void CounselorsClick()
    {
        var counsil = DataHelper.GetBuildingByType(BuildingType.Council);
        if (counsil != null)
        {
            PanelManager.OpenBuildingPanel(counsil, 1);
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        // May be null. The contexts below receive the dictionary entry now and get this data later
        // through UpdateData.
        _counselorData = CoreBase.Game.User.CurrentCity.TryGetCounselorData(_counselor.Id);
        Exp = IoCSetup.Resolve<CounselorExpProgressBarContext>(_counselor);
        SpellPower = IoCSetup.Resolve<CounselorSpellPowerProgressBarContext>(_counselor);
        Fragments = IoCSetup.Resolve<CounselorFragmentsProgressBarContext>(_counselor);

        // Slot ids are i + 1, so 1 to 6. Every slot's click goes to SlotClickedHandler.
        for (int i = 0; i < 6; i++)
        {
            var slot = IoCSetup.Resolve<CounselorArmorSlotContext>(_counselor, i + 1);
            slot.Clicked += SlotClickedHandler;

            ArmorSlots.Add(slot);
        }

        Name = _counselor.Name;
        SetImage(
            CounselorModelProperty,
            _counselor.Model
        );

        // Each subscription here has a matching removal in Clean. Without it the manager would
        // keep calling into a cleaned control.
        CoreBase.Game.CounselorManager.CounselorChanged += CounselorChangedHandler;
        CoreBase.Game.CounselorManager.CounselorArmorChanged += CounselorArmorChangedHandler;
        CoreBase.Game.CounselorManager.CounselorActivatedChanged += CounselorActivatedChangedHandler;
        CoreBase.Game.CounselorManager.CounselorsObtainInfoChanged += CounselorsObtainInfoChangedHandler;
        CoreBase.Game.CounselorManager.ActiveCounselorStateChanged += ActiveCounselorStateChangedHandler;

        // Runs after the contexts exist and the handlers are attached, so the first fill sees the
        // complete setup.
        UpdateData();
    }

    public override void Clean()
    {
        base.Clean();

        CoreBase.Game.CounselorManager.CounselorChanged -= CounselorChangedHandler;
        CoreBase.Game.CounselorManager.CounselorArmorChanged -= CounselorArmorChangedHandler;
        CoreBase.Game.CounselorManager.CounselorActivatedChanged -= CounselorActivatedChangedHandler;
        CoreBase.Game.CounselorManager.CounselorsObtainInfoChanged -= CounselorsObtainInfoChangedHandler;
        CoreBase.Game.CounselorManager.ActiveCounselorStateChanged -= ActiveCounselorStateChangedHandler;

        Exp.Clean();
        SpellPower.Clean();
        Fragments.Clean();

        foreach (var slot in ArmorSlots.Items)
        {
            slot.Clean();
        }
    }

    protected virtual void UpdateData()
    {
        // A counselor that is not obtained shows level 1.
        Level = _counselorData != null ? _counselorData.Level : 1;
        IsObtained = _counselorData != null;
        // IsObtained short-circuits, so a null data object never matches. Otherwise the active
        // counselor is compared with the cached data object.
        IsActivated = IsObtained &&
            CoreBase.Game.User.CurrentCity.ActiveCounselor == _counselorData;

        // Calls the handler directly so IsActiveBusy is correct without waiting for a state-change
        // event.
        ActiveCounselorStateChangedHandler(CoreBase.Game.User.CurrentCity.ActiveCounselorState);
        Exp.UpdateData(_counselorData);
        SpellPower.UpdateData(_counselorData);
        Fragments.UpdateData(_counselorData);

        foreach (var slot in ArmorSlots.Items)
        {
            slot.UpdateData(_counselorData);
        }

        // Example: a counselor that is not obtained, with StartQuality equal to MaxQuality, shows
        // its start quality and gets IsMaxQuality = true.
        var quality = IsObtained
            ? _counselorData.Quality
            : _counselor.StartQuality;
        Quality = LanguageHelper.GetColoredCounselorQualityName(quality, "{0}{1}[-]");
        IsMaxQuality = quality == _counselor.MaxQuality;
        if (IsObtained)
        {
            // The max-level check comes from the Exp context's provider and is only read once data
            // exists.
            IsMaxLevel = Exp.HumanProvider.IsMaxLevel;
        }

        UpdateUpgradeMarker();
    }

    /// <summary>
    /// Sets the flag if any other counselor can be obtained, or already has skill points above zero
    /// in the current city, and stops at the first match. Example: entries {this id, X with
    /// CanObtain false and 2 points} give true through X. An empty map, or one holding only this
    /// counselor, gives false.
    /// </summary>
    private void UpdateUpgradeMarker()
    {
        IsSomeoneCanUpgraded = false;

        foreach (var info in CoreBase.Game.CounselorManager.CounselorsObtainInfo)
        {
            if (info.Key == _counselor.Id)
            {
                continue;
            }

            if (info.Value.CanObtain)
            {
                IsSomeoneCanUpgraded = true;
                break;
            }

            var counselorData = CoreBase.Game.User.CurrentCity.TryGetCounselorData(info.Key);
            if (counselorData != null && counselorData.SkillPoints > 0)
            {
                IsSomeoneCanUpgraded = true;
                break;
            }
        }
    }

    /// <summary>
    /// Updates from other counselors are ignored. For this one the new data replaces the cache and
    /// everything is refreshed.
    /// </summary>
    private void CounselorActivatedChangedHandler(Data.CounselorData data)
    {
        if (_counselor.Id != data.Id)
        {
            return;
        }

        _counselorData = data;
        UpdateData();
    }

    /// <summary>
    /// The update type is not used here; every change to this counselor triggers a full UpdateData.
    /// </summary>
    private void CounselorChangedHandler(UpdateTypes updateType, Data.CounselorData data)
    {
        if (_counselor.Id != data.Id)
        {
            return;
        }

        _counselorData = data;
        UpdateData();
    }

    /// <summary>
    /// Refreshes only the armor slots, and does so from the cached _counselorData rather than the
    /// data passed in.
    /// </summary>
    private void CounselorArmorChangedHandler(Data.CounselorData data)
    {
        if (_counselor.Id != data.Id)
        {
            return;
        }

        foreach (var slot in ArmorSlots.Items)
        {
            slot.UpdateData(_counselorData);
        }
    }

    /// <summary>
    /// Obtain info only affects the upgrade marker and the fragments bar, so only those two are
    /// refreshed.
    /// </summary>
    private void CounselorsObtainInfoChangedHandler()
    {
        UpdateUpgradeMarker();
        Fragments.UpdateData(_counselorData);
    }

    private void ActiveCounselorStateChangedHandler(CounselorStateType state)
    {
        IsActiveBusy = state == CounselorStateType.Counciling;
    }

    /// <summary>
    /// Has three outcomes. A locked slot or a missing counselor shows an alert. If no suitable
    /// armor exists, the player is offered the forge. Otherwise the inventory for the slot opens.
    /// </summary>
    private void SlotClickedHandler(CounselorArmorSlotContext slot)
    {
        SoundManager.Instance.PlaySoundByName("click_base", string.Empty);

        if (slot.Locked || slot.CounselorData == null)
        {
            PanelManager.OpenAlertDialog(
                Language.Message.Attention,
                Language.Advisor.DevelopSkillsShamanOpenSlot,
                () =>
                {
                    SoundManager.Instance.PlaySoundByName("click_base", string.Empty);

                    PanelManager.Back();
                },
                Language.Common.Close,
                null,
                null,
                true);
            return;
        }

        // Stays true only if the user owns no counselor armor of the slot's protection type and
        // the slot is empty. True leads to the forge offer.
        bool canClick = true;
        foreach (var armor in CoreBase.Game.User.Armor)
        {
            if (armor.Value == null)
            {
                continue;
            }
            var armorId = armor.Value.Id;

            // Armor whose id is missing from the dictionary is logged and skipped, so it never
            // blocks the forge offer.
            if (!CoreBase.Game.Dictionary.Armors.ContainsKey(armorId))
            {
                Debug.LogWarning(" -- CounselorArmorSlot: Dictionary armor not found: armor.Value.Id=" + armorId);
                continue;
            }

            var armorData = CoreBase.Game.Dictionary.Armors[armorId];
            if (armorData.Category == Braredex.Vikings.Server.API.Dictionary.ArmorCategory.CouncilorArmor
                && armorData.ProtectionType == slot.ProtectionType)
            {
                canClick = false;
                break;
            }
        }

        // GetWearedArmor reads slot.CounselorData.Armors. Null data has already returned above.
        canClick = canClick && (GetWearedArmor(slot.SlotId, slot.CounselorData) == null);

        if (canClick)
        {
            PanelManager.OpenAlertDialog(
                string.Empty,
                string.Format(Language.Message.YouHaventItemsSuitableForSlotNWouldYouLikeToGoToItemCreationInForge, Helper.GetLocalizedProtectionType(slot.SlotId)),
                () =>
                {
                    PanelManager.CloseAlerts();

                    PanelManager.OpenCraft();

                    // After OpenCraft the active panel is expected to be a BuildingPanel. If it is
                    // not, the remaining setup is skipped.
                    var bp = PanelManager.Instance.ActivePanel as BuildingPanel;
                    if (bp == null)
                    {
                        return;
                    }

                    // The forge gets a provider built from this counselor's data, or an empty
                    // provider keyed by the counselor's id if there is no data.
                    HumanDataProvider provider = null;
                    if (_counselorData != null)
                    {
                        provider = CounselorDataProvider.Create(_counselorData);
                    }
                    else
                    {
                        provider = CounselorEmptyDataProvider.Create(_counselor.Id);
                    }
                    bp.Data.HumanProvider = provider;

                    // Switches to tab 2. If that tab is a CraftContent, it is narrowed to
                    // counselor armor of this slot's protection type.
                    bp.SetTab(2);

                    var cc = bp.GetTabByIndex(2) as CraftContent;
                    if (cc != null)
                    {
                        cc.SelectTab(slot.ProtectionType, Braredex.Vikings.Server.API.Dictionary.ArmorCategory.CouncilorArmor);
                    }
                },
                Language.Common.Yes,
                PanelManager.Back,
                Language.Common.Noo,
                false);
            return;
        }
        
        // Reached when matching armor is owned or the slot already holds armor.
        PanelManager.ShowCounselorInventory(
            CoreBase.Game.User.CurrentCityId,
            slot.ProtectionType, slot.SlotId, slot.CounselorData);
    }

    /// <summary>
    /// Linear search for the first armor in the counselor's list whose SlotId matches; returns null
    /// if none matches. counselorData must not be null.
    /// </summary>
    private Data.ArmorData GetWearedArmor(int SlotId, Data.CounselorData counselorData)
    {
        var listHumanArmor = counselorData.Armors.List;
        foreach (var armorDataCounselor in listHumanArmor)
        {
            if (armorDataCounselor.SlotId == SlotId)
            {
                return armorDataCounselor;
            }
        }

        return null;
    }
}
