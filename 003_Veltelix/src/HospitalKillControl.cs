/*
 * Confirmation block for removing units of one type from a city's recovery list. The constructor
 * resolves the unit and the dialog texts. CreateControls fills in the image, tier and button
 * labels, starts a SliderContext with the full count selected, and subscribes to the recovery
 * events, which Clean removes. Each recovery event for the dialog's city re-initialises the slider
 * but keeps the chosen amount. KillClick checks that amount against the user's recovery stock
 * before it asks the server to remove units and closes the panel.
 */
using System;
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;

using UnityEngine;

using Server;

using EZData;

[Serializable]
internal class HospitalKillControl : BaseBlock
{
    #region Fields

    /// <summary>
    /// Dictionary entry of the unit being removed. It stays null when the id is None or not in the
    /// dictionary, and then no texts are set.
    /// </summary>
    private readonly DictionaryInfo.Unit _unit;
    /// <summary>
    /// Amount given at construction. It is passed as the slider's upper value on every
    /// re-initialisation and is not changed afterwards.
    /// </summary>
    private long _count;
    
    private bool _isUpdateBySlider;
    private bool _isUpdateByInput;

    /// <summary>
    /// Set once the removal is sent, so that UpdateValues stops closing the panel on its own.
    /// </summary>
    private bool _killClicked;

    #endregion  Fields

    #region Properties

    /// <summary>
    /// Each Property and accessor pair below is an EZData binding for the prefab. The plain
    /// property reads and writes through the bound Property object.
    /// </summary>
    private readonly Property<string> _privateMainDescriptionTextProperty = new Property<string>();
    public Property<string> MainDescriptionTextProperty
    {
        get { return _privateMainDescriptionTextProperty; }
    }

    public string MainDescriptionText
    {
        get { return MainDescriptionTextProperty.GetValue(); }
        set { MainDescriptionTextProperty.SetValue(value); }
    }

    private readonly Property<string> _privateKillDescriptionTextProperty = new Property<string>();
    public Property<string> KillDescriptionTextProperty
    {
        get { return _privateKillDescriptionTextProperty; }
    }

    public string KillDescriptionText
    {
        get { return KillDescriptionTextProperty.GetValue(); }
        set { KillDescriptionTextProperty.SetValue(value); }
    }

    private readonly Property<string> _privateUnitNameTextProperty = new Property<string>();
    public Property<string> UnitNameTextProperty
    {
        get { return _privateUnitNameTextProperty; }
    }

    public string UnitNameText
    {
        get { return UnitNameTextProperty.GetValue(); }
        set { UnitNameTextProperty.SetValue(value); }
    }

    private readonly Property<string> _privateRedButtonTextProperty = new Property<string>();
    public Property<string> RedButtonTextProperty
    {
        get { return _privateRedButtonTextProperty; }
    }

    public string RedButtonText
    {
        get { return RedButtonTextProperty.GetValue(); }
        set { RedButtonTextProperty.SetValue(value); }
    }

    private readonly Property<string> _privateGreyButtonTextProperty = new Property<string>();
    public Property<string> GreyButtonTextProperty
    {
        get { return _privateGreyButtonTextProperty; }
    }

    public string GreyButtonText
    {
        get { return GreyButtonTextProperty.GetValue(); }
        set { GreyButtonTextProperty.SetValue(value); }
    }

    private readonly Property<Texture2D> _privateImageProperty = new Property<Texture2D>();
    public Property<Texture2D> ImageProperty
    {
        get { return _privateImageProperty; }
    }

    public Texture2D Image
    {
        get { return ImageProperty.GetValue(); }
        set { ImageProperty.SetValue(value); }
    }

    private readonly Property<string> _privateTierProperty = new Property<string>();
    public Property<string> TierProperty
    {
        get { return _privateTierProperty; }
    }

    public string Tier
    {
        get { return TierProperty.GetValue(); }
        set { TierProperty.SetValue(value); }
    }

    private readonly Property<string> _privateTierIconProperty = new Property<string>();
    public Property<string> TierIconProperty
    {
        get { return _privateTierIconProperty; }
    }

    public string TierIcon
    {
        get { return TierIconProperty.GetValue(); }
        set { TierIconProperty.SetValue(value); }
    }

    /// <summary>
    /// Slider state wrapped in a VariableContext so the prefab can bind to it. It starts null, and
    /// UpdateSlider creates it on first use.
    /// </summary>
    public readonly VariableContext<SliderContext> SliderEzVariableContext = new VariableContext<SliderContext>(null);
    public SliderContext Slider
    {
        get { return SliderEzVariableContext.Value; }
        set { SliderEzVariableContext.Value = value; }
    }

    #endregion Properties

    #region ClassMethods

    public HospitalKillControl(UnitId unitId, long count)
        : base("BuildingsPanel/Hospital/HospitalUnitRemove")
    {
        // A None id leaves _unit and _count unset and skips all text setup.
        if (unitId == UnitId.None)
            return;

        _unit = CoreBase.Game.Dictionary.Units[unitId];
        _count = count;

        if (_unit == null)
            return;

        UnitNameText = _unit.Name;

        MainDescriptionText = Language.Lazaret_Dialog.RidText;
        KillDescriptionText = Language.Lazaret_Dialog.RidConfirmText;
    }

    #endregion ClassMethods

    #region PublicMethods

    public void CloseClick()
    {
        SoundManager.Instance.PlaySoundByName("window_close", false, string.Empty);

        PanelManager.Back();
    }

    public void KillClick()
    {
        // Removal is silently refused if the unit has no recovery entry, the entry is zero, or it
        // holds fewer units than the slider selection. For example, 5 units recovering with 7
        // selected returns without sending anything.
        if (!CoreBase.Game.User.RecoveryUnits.ContainsKey(_unit.Id))
        { 
            return;
        }
        if (CoreBase.Game.User.RecoveryUnits[_unit.Id] == 0L || CoreBase.Game.User.RecoveryUnits[_unit.Id] < Slider.SelectedCount)
        {
            return;
        }

        // Set before the server call so that any later UpdateValues callback skips its own
        // PanelManager.Back.
        _killClicked = true;

       SoundManager.Instance.PlaySoundByName("lazareth_delete_apply", false, string.Empty);
        CoreBase.Server.Recovery.RemoveUnit(Data.CityId, _unit.Id, Slider.SelectedCount);

        PanelManager.Back();
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        SetUnitImage(_unit);
        UpdateTier();

        IsFlexibleWidth = IsFlexibleHeight = true;
        RedButtonText = Language.Common.Yes;
        GreyButtonText = Language.Common.Noo;

        UpdateSlider(_count);

        // Both handlers are removed in Clean. Otherwise the events would keep references to this
        // control.
        CoreBase.Game.UnitsManager.RecoveryChanged += RecoveryChangedHandler;
        CoreBase.Game.UnitsManager.RecoveryQueueChanged += RecoveryQueueChangedHandler;

        // Builds the icon name from the tier's integer value; a tier of 3 gives "tier_3".
        TierIcon = String.Format("tier_{0}", (int) _unit.Tier);
    }

    protected virtual void UpdateTier()
    {
        Tier = UIConsts.Instance.GetTierNumberString(_unit);
    }

    private void UpdateSlider(long selectedUnits = 0)
    {
        // Reuses the existing SliderContext when there is one, so a refresh keeps the same bound
        // object.
        Slider = Slider ?? new SliderContext();
        // Init receives the selection, _count and 1, and registers UpdateValues as its callback.
        Slider.Init(selectedUnits, _count, 1, this, UpdateValues);
    }

    protected virtual void SetUnitImage(DictionaryInfo.Unit unit)
    {
        SetImage(ImageProperty, DataHelper.GetUnitIcon(unit));
    }

    public override void Clean()
    {
        base.Clean();
        CoreBase.Game.UnitsManager.RecoveryChanged -= RecoveryChangedHandler;
        CoreBase.Game.UnitsManager.RecoveryQueueChanged -= RecoveryQueueChangedHandler;

        if (Slider != null) Slider.Dispose();
    }

    #endregion PublicMethods

    #region HandlerMethods

    private void RecoveryChangedHandler(UpdateTypes type, int cityId, List<UnitId> unitsList)
    {
        // Events that arrive with no panel data, or that belong to another city, are ignored.
        if (Data == null)
            return;

        if (cityId != Data.CityId)
            return;

        // Passes the current selection back in so an update does not reset the player's choice.
        // The _count fallback covers a slider that has not been created yet.
        UpdateSlider(
            Slider != null ? Slider.SelectedCount : _count);
    }

    private void RecoveryQueueChangedHandler(UpdateTypes type, int cityId, List<string> queueList)
    {
        if (Data == null)
            return;

        if (cityId != Data.CityId)
            return;

        // Same refresh as RecoveryChangedHandler, triggered by changes to the recovery queue.
        UpdateSlider(
            Slider != null ? Slider.SelectedCount : _count);
    }

    #endregion HandlerMethods

    #region UpdateMethods

    private void UpdateValues()
    {
        // After a kill, KillClick is already closing the panel.
        if (_killClicked) return;
        // When the unit no longer has a recovery entry, nothing is left to remove, so the panel
        // closes.
        if (!CoreBase.Game.User.RecoveryUnits.ContainsKey(_unit.Id))
        {
            PanelManager.Back();
        }
    }

    #endregion UpdateMethods
}
