/*
 * Binds one numbered stone slot of an armor item to its view through observable properties. The
 * constructor stores the slot id and armor. CreateControls finds the class sprite, subscribes to
 * the shared armor human provider taken from Data and calls UpdateView. UpdateView resets the
 * tile, then fills in name, quality, icons, button text and enabled state from three sources: the
 * armor's stones, the slot count of the armor's class, and whether the current human wears the
 * armor while busy. Clicks go through InfoClick, InfoButtonClick and RedButtonClick, which open
 * insert, extraction or information panels with a PanelData that carries the slot context.
 */
using System.Collections.Generic;
using System.Linq;

using Data;

using DictionaryInfo;

using EZData;

using UnityEngine;
using Braredex.Vikings.Server.API.Dictionary;

public class ArmorJewelTile : DynamicControl
{
    /// <summary>
    /// Slot number of this tile. It is compared with the class's StoneSlotCount and with each
    /// stone's SlotId, and the value 4 selects the rune slot and rune provider.
    /// </summary>
    private readonly int _id;
    private UISprite _classSprite;
    /// <summary>
    /// Stone in this slot after the last UpdateView, or null when the slot is empty; it is passed
    /// on to the panels opened by clicks.
    /// </summary>
    protected Stone _currentStone;
    private MaterialClassType _currentType;

    private readonly Property<bool> _privateValueProperty = new Property<bool>();
    public Property<bool> ValueProperty => _privateValueProperty;

    public bool IsEnabled
    {
        get => ValueProperty.GetValue();
        set => ValueProperty.SetValue(value);
    }

    private readonly Property<bool> _privateButtonIsEnabledProperty = new Property<bool>();
    public Property<bool> ButtonIsEnabledProperty => _privateButtonIsEnabledProperty;

    public bool ButtonIsEnabled
    {
        get => ButtonIsEnabledProperty.GetValue();
        set => ButtonIsEnabledProperty.SetValue(value);
    }

    private readonly Property<bool> _privateIsButtonVisibleProperty = new Property<bool>();
    public Property<bool> IsButtonVisibleProperty => _privateIsButtonVisibleProperty;

    public bool IsButtonVisible
    {
        get => IsButtonVisibleProperty.GetValue();
        set => IsButtonVisibleProperty.SetValue(value);
    }

    private readonly Property<bool> _privateIsEmptyProperty = new Property<bool>();
    public Property<bool> IsEmptyProperty => _privateIsEmptyProperty;

    public bool IsEmpty
    {
        get => IsEmptyProperty.GetValue();
        set => IsEmptyProperty.SetValue(value);
    }

    private readonly Property<bool> _privateIsInfoActiveProperty = new Property<bool>();
    public Property<bool> IsInfoActiveProperty => _privateIsInfoActiveProperty;

    public bool IsInfoActive
    {
        get => IsInfoActiveProperty.GetValue();
        set => IsInfoActiveProperty.SetValue(value);
    }

    private readonly Property<bool> _privateEmptyProperty = new Property<bool>();
    public Property<bool> EmptyProperty => _privateEmptyProperty;

    public bool Empty
    {
        get => EmptyProperty.GetValue();
        set => EmptyProperty.SetValue(value);
    }

    private readonly Property<string> _privateNameProperty = new Property<string>();
    public Property<string> NameProperty => _privateNameProperty;

    public string Name
    {
        get => NameProperty.GetValue();
        set => NameProperty.SetValue(value);
    }

    private readonly Property<string> _privateQualityProperty = new Property<string>();
    public Property<string> QualityProperty => _privateQualityProperty;

    public string Quality
    {
        get => QualityProperty.GetValue();
        set => QualityProperty.SetValue(value);
    }

    private readonly Property<Texture2D> _privateImageProperty = new Property<Texture2D>();
    public Property<Texture2D> ImageProperty => _privateImageProperty;

    public Texture2D Image
    {
        get => ImageProperty.GetValue();
        set => ImageProperty.SetValue(value);
    }

    private readonly Property<Texture2D> _privateMaterialClassProperty = new Property<Texture2D>();
    public Property<Texture2D> MaterialClassProperty => _privateMaterialClassProperty;

    public Texture2D MaterialClass
    {
        get => MaterialClassProperty.GetValue();
        set => MaterialClassProperty.SetValue(value);
    }

    private readonly Property<string> _privateRedButtonTextProperty = new Property<string>();
    public Property<string> RedButtonTextProperty => _privateRedButtonTextProperty;

    public string RedButtonText
    {
        get => RedButtonTextProperty.GetValue();
        set => RedButtonTextProperty.SetValue(value);
    }

    private readonly Property<string> _privateEnabledTextProperty = new Property<string>();
    public Property<string> EnabledTextProperty => _privateEnabledTextProperty;

    public string EnabledText
    {
        get => EnabledTextProperty.GetValue();
        set => EnabledTextProperty.SetValue(value);
    }

    private readonly Property<Vector3> _privateTilePositionProperty = new Property<Vector3>();
    public Property<Vector3> TilePositionProperty => _privateTilePositionProperty;

    public Vector3 TilePosition
    {
        get => TilePositionProperty.GetValue();
        set => TilePositionProperty.SetValue(value);
    }

    private readonly Property<string> _privateStoneBackgroundImageProperty = new Property<string>();
    public Property<string> StoneBackgroundImageProperty => _privateStoneBackgroundImageProperty;

    public string StoneBackgroundImage
    {
        get => StoneBackgroundImageProperty.GetValue();
        set => StoneBackgroundImageProperty.SetValue(value);
    }


    private Data.ArmorData _armorData;
    /// <summary>
    /// Set by UpdateView when any armor equipped on the current human has this armor's UniqueId.
    /// </summary>
    private bool _inHero;
    /// <summary>
    /// Starts as the armor human provider's HumanProvider and is swapped whenever HumanChanged
    /// fires, so UpdateView and clicks read the current human.
    /// </summary>
    private HumanDataProvider _humanProvider;
    protected ArmorHumanDataProvider _armorHumanProvider;

    public ArmorJewelTile(int id, Data.ArmorData armorData)
        : base("BuildingsPanel/Jewelry/Inlay/JewelTile")
    {
        _id = id;
        _armorData = armorData;
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        _classSprite = FindAndGetComponent<UISprite>("MaterialClass");

        // Data must hold "armorHumanProvider" before controls are created; UpdateView below
        // depends on the human provider taken from it.
        _armorHumanProvider = Data.Get<ArmorHumanDataProvider>("armorHumanProvider");
        _armorHumanProvider.HumanChanged += ArmorHumanChangedHandler;

        _humanProvider = _armorHumanProvider.HumanProvider;

        UpdateView(_armorData);
    }

    public override void Clean()
    {
        base.Clean();

        // Removes the handler added in CreateControls, so this assumes CreateControls has already
        // run.
        _armorHumanProvider.HumanChanged -= ArmorHumanChangedHandler;
    }

    private void ArmorHumanChangedHandler(HumanDataProvider humanProvider)
    {
        _humanProvider = humanProvider;
    }

    public virtual void UpdateView(Data.ArmorData armorData)
    {
        // Without a created instance there is nothing to update, and the passed armor is not
        // stored in that case.
        if (Instance == null)
        {
            return;
        }

        _armorData = armorData;
        // Everything is cleared first so that a slot whose stone was removed shows no leftover
        // name colour, icon or class background.
        CleanTextures();

        SetImage(ImageProperty, null);
        SetImageFromResource(MaterialClassProperty, null);
        _currentStone = null;
        if (_classSprite)
        {
            // A fully transparent colour hides the class sprite until a stone's class colour is
            // applied below.
            _classSprite.color = new Color(0f, 0f, 0f, 0f);
        }

        // The rune slot shows its info marker while the city has no RuneShop building; a disabled
        // slot also turns it on below.
        IsInfoActive = DataHelper.GetBuildingByType(BuildingType.RuneShop) == null && _id == 4;

        StoneBackgroundImage = GetStoneProviderBySlot(_id).StoneBackgroundImage;

        var redButton = FindAndGetComponent<UIButton>(" RedButton");
        var stoneAmount = CoreBase.Game.Dictionary.StoneAmounts[_armorData.ClassType];

        // The class of the armor decides how many slots open. For example, with StoneSlotCount 3,
        // tile 3 is enabled while tile 4 is disabled and shows info.
        if (stoneAmount.StoneSlotCount >= _id)
        {
            IsEnabled = true;

            if (redButton != null)
            {
                redButton.isEnabled = true;
            }

            ButtonIsEnabled = true;
        }
        else
        {
            IsEnabled = false;

            if (redButton != null)
            {
                redButton.isEnabled = false;
            }

            ButtonIsEnabled = false;

            IsInfoActive = true;
        }

        _inHero = false;
        // Wearing by the human is matched by UniqueId; if that human is busy, the button is turned
        // off even on an enabled slot.
        foreach (var armor in _humanProvider.EquipArmors.List)
        {
            if (armor.UniqueId == _armorData.UniqueId)
            {
                _inHero = true;
                if (_humanProvider.IsBusy)
                {
                    ButtonIsEnabled = false;
                    if (redButton != null)
                    {
                        redButton.isEnabled = false;
                    }
                }
            }
        }

        IsEmpty = true;
        // Every stone is checked, so if two stones share this slot id, the last one fills the
        // tile.
        foreach (var item in _armorData.GetStones())
        {
            if (item.SlotId == _id)
            {
                _currentStone = item.Stone;
                _currentType = item.ClassType;

                Name = GetItemName(item);
                Quality = StoneProvider.GetProviderByStone(_currentStone).TextProvider.ClassName(item.ClassType);

                // The path ends with the class enum's integer value; a class with value 2 gives
                // "materialClassBackground/material_background2".
                SetImageFromResource(MaterialClassProperty,
                                               "materialClassBackground/material_background" + (int)_currentType);
                NguiColorBinding.HexToColor(
                    DataHelper.GetMaterialClassTypeColor(item.ClassType),
                    out var classColor);
                if (_classSprite)
                {
                    _classSprite.color = classColor;
                }
                SetImage(ImageProperty, _currentStone.GetIconByLevel(item.ClassType));
                IsEmpty = false;
            }
        }

        if (IsEmpty)
        {
            RedButtonText = Language.Jewellery_Dialog.BtnInsert;
            // EnabledText is only assigned for empty slots, choosing between the not available and
            // empty captions.
            EnabledText = !IsEnabled ? Language.Jewellery_Dialog.NotAvailable : Language.Jewellery_Dialog.Empty;
        }
        else
        {
            RedButtonText = Language.Jewellery_Dialog.BtnRemove;
        }

        // With an "onSelect" entry in Data, the button appears only on filled slots; otherwise it
        // is always shown.
        if (Data.Contain("onSelect"))
        {
            IsButtonVisible = !IsEmpty;
        }
        else
        {
            IsButtonVisible = true;
        }

        if (PreferableSizeController != null)
        {
            // Passes the visibility on, so the size controller can size the tile for it.
            PreferableSizeController.SetParameter("IsButtonVisible", IsButtonVisible);
        }
    }

    public virtual void UpdateBlockPosition(bool isAnyTileButtonVisible)
    {
        // Lifts the tile by 33 units whenever any tile shows a button, so tiles with and without
        // buttons line up.
        TilePosition = new Vector3(0, isAnyTileButtonVisible ? 33 : 0);
    }

    /// <summary>
    /// Subclasses may override this to show a name other than the stone's own.
    /// </summary>
    protected virtual string GetItemName(Data.ArmorStoneData item)
    {
        return item.Stone.Name;
    }

    public void RedButtonClick()
    {
        SoundManager.Instance.PlaySoundByName("click_base");

        // Both panels get the armor and the jewel or rune provider for this slot. The insert panel
        // also gets the slot, and the extraction panel gets the stone, its class and whether the
        // hero wears the armor.
        var tilePanel = new PanelData {ArmorData = _armorData};
        tilePanel.Set("stoneProvider", GetStoneProviderBySlot(_id));

        if (IsEmpty)
        {
            tilePanel.Set("slot", _id);
            PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<InsertJewelPanel>(), tilePanel);
        }
        else
        {
            tilePanel.Set("heroArmor", _inHero);
            tilePanel.Set("stone", _currentStone);
            tilePanel.Set("stoneSlot", _id);
            tilePanel.Set("class", _currentType);
            PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<BuyJewerlyExtractionItemPanel>(), tilePanel);
        }
    }

    protected StoneProvider GetStoneProviderBySlot(int slotId)
    {
        // Slot 4 holds runes; every other slot holds jewels.
        if (slotId == 4)
        {
            return StoneProvider.RuneProvider;
        }

        return StoneProvider.JewelProvider;
    }

    public virtual void InfoClick()
    {
        // For an empty slot, nothing happens in two cases: an enabled slot on armor worn by a busy
        // human, or a tile whose button is hidden. Otherwise the click is handled like the info
        // button.
        if (IsEmpty)
        {
            if (IsEnabled && _inHero && _humanProvider.IsBusy)
            {
                return;
            }

            if (!IsButtonVisible)
            {
                return;
            }

            InfoButtonClick();
            return;
        }

        var panelData = new PanelData {ArmorData = _armorData};
        panelData.Set("heroArmor", _inHero);
        panelData.Set("stone", _currentStone);
        panelData.Set("stoneSlot", _id);
        panelData.Set("class", _currentType);

        // While the wearing human is busy, the dialog opens only to show information; in every
        // other case it opens in extract state.
        if (_humanProvider.IsBusy && _inHero)
        {
            panelData.Set("state", JewelryInformationDialog.JewelryInformationState.Information);
        }
        else
        {
            panelData.Set("state", JewelryInformationDialog.JewelryInformationState.Extract);
        }
        SoundManager.Instance.PlaySoundByName("click_base");
        PanelManager.Instance.OpenPanel(typeof(JewelryInformationDialog), panelData);
    }

    public void InfoButtonClick()
    {
        // Checks run in order: a missing rune workshop for slot 4 comes first, then a slot the
        // class does not open, and only then the insert or remove action.
        if (_id == 4 && DataHelper.GetBuildingByType(BuildingType.RuneShop) == null)
        {
            PanelManager.OpenJewelSlotErrorDialog(Language.Runes_Dialog.ActionImpossibleNeedBuildRunesWorkshopYourCity);
        }
        else if (!IsEnabled)
        {
            // Takes the first class type, in the dictionary's enumeration order, whose slot count
            // reaches this slot, so the message can name a type that does open it. If none does,
            // FirstOrDefault yields the enum's default value.
            var suitableSlot = CoreBase.Game.Dictionary.StoneAmounts
                .Where(item => item.Value.StoneSlotCount >= _id)
                .Select(item => item.Value.ClassType).FirstOrDefault();

            PanelManager.OpenJewelSlotErrorDialog(string.Format(Language.Message.ThisSlotOnlyAvailableForTypeEquipment,
                                                                Language.Armors.Armors_Types[(int)suitableSlot].Value));
        }
        else
        {
            RedButtonClick();
        }
    }

    private BuildingData GetJewelryBuilding()
    {
        foreach (var building in CoreBase.Game.User.CurrentCity.Buildings)
        {
            if (building.Value.Building.Type == BuildingType.Jewelry)
            {
                return building.Value;
            }
        }

        return null;
    }
}
