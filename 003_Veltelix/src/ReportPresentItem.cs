/*
 * Shows one reward in a report: an icon, a count with a "+" or "x" prefix and, on demand, a
 * description. An item is built either from a plain resource type and count or from a PresentData.
 * CreateControls first maps the present type to an icon and prefix, then, when a resource type is
 * known, picks a market resource icon. Rune fragments show an info icon that opens
 * RuneFragmentInformationDialog through ItemInfoClick. Every other item registers with the "hint"
 * control, whose callback ItemClickHandler builds the localized description, colored by material
 * class through the resolved IColorsHelper.
 */
using System;
using Braredex.Vikings.Server.API.Dictionary;
using EZData;
using UnityEngine;

public class ReportPresentItem : DynamicControl
{
    /// <summary>
    /// Set by the resource constructor or copied from a Resource-type present; it drives the market
    /// icon switch and the fallback description.
    /// </summary>
    private ResourceType _resourceType;
    /// <summary>
    /// Count shown in the Count label; it is replaced by PresentData.Value whenever present data
    /// exists.
    /// </summary>
    private double _count;
    /// <summary>
    /// Null when the item is built from a resource type; CreateControls and ItemClickHandler branch
    /// on that.
    /// </summary>
    private readonly Data.PresentData _presentData;
    private HintControl _hint;
    protected IColorsHelper colorsHelper;
    /// <summary>
    /// Selects the shorter number format used by the small prefab.
    /// </summary>
    private bool _isSmallPrefab = false;

    private readonly Property<Texture2D> _privateIconProperty = new Property<Texture2D>();
    private readonly Property<Texture2D> _privateImageBackgroundProperty = new Property<Texture2D>();
    private readonly Property<string> _privateCountProperty = new Property<string>();
    private readonly Property<bool> _privateIsMaterialProperty = new Property<bool>();
    private readonly Property<bool> _privateIsJewelProperty = new Property<bool>();
    private readonly Property<bool> _privateShowInfoIconProperty = new Property<bool>();
    
    /// <summary>
    /// Resource-only form: a null prefabName falls back to the resource item prefab, and no
    /// PresentData is kept.
    /// </summary>
    public ReportPresentItem(ResourceType resourceType, long count, string prefabName = null)
        : base(prefabName ?? "Mail/Report/Block/ReportResourceItem")
    {
        _resourceType = resourceType;
        _count = count;
        colorsHelper = IoCSetup.Resolve<IColorsHelper>();
    }

    /// <summary>
    /// PresentData form: the count is taken from the present's Value in CreateControls, not here.
    /// </summary>
    public ReportPresentItem(Data.PresentData presentData, string prefabName = "Mail/Report/Block/ReportMonsterResourceItem", bool isSmallPrefab = false)
        : base(prefabName)
    {
        _presentData = presentData;
        _isSmallPrefab = isSmallPrefab;
        colorsHelper = IoCSetup.Resolve<IColorsHelper>();
    }

    public Property<Texture2D> IconProperty
    {
        get { return _privateIconProperty; }
    }

    public Texture2D Icon
    {
        get { return IconProperty.GetValue(); }
        set { IconProperty.SetValue(value); }
    }

    public Property<Texture2D> ImageBackgroundProperty
    {
        get { return _privateImageBackgroundProperty; }
    }

    public Texture2D ImageBackground
    {
        get { return ImageBackgroundProperty.GetValue(); }
        set { ImageBackgroundProperty.SetValue(value); }
    }

    public Property<string> CountProperty
    {
        get { return _privateCountProperty; }
    }

    public string Count
    {
        get { return CountProperty.GetValue(); }
        set { CountProperty.SetValue(value); }
    }

    public Property<bool> IsMaterialProperty
    {
        get { return _privateIsMaterialProperty; }
    }

    public bool IsMaterial
    {
        get { return IsMaterialProperty.GetValue(); }
        set { IsMaterialProperty.SetValue(value); }
    }

    public Property<bool> IsJewelProperty
    {
        get { return _privateIsJewelProperty; }
    }

    public bool IsJewel
    {
        get { return IsJewelProperty.GetValue(); }
        set { IsJewelProperty.SetValue(value); }
    }

    public Property<bool> ShowInfoIconProperty
    {
        get { return _privateShowInfoIconProperty; }
    }

    public bool ShowInfoIcon
    {
        get { return ShowInfoIconProperty.GetValue(); }
        set { ShowInfoIconProperty.SetValue(value); }
    }

    /// <summary>
    /// Acts only for rune fragments. It opens the rune fragment dialog, passing the fragment's Rune
    /// from the dictionary under the "stone" key.
    /// </summary>
    public void ItemInfoClick()
    {
        if (_presentData.Type == PresentType.RuneFragment)
        {
            PanelData data = new PanelData();
            data.Set("stone", CoreBase.Game.Dictionary.RuneFragments[_presentData.RuneFragmentType].Rune);
            PanelManager.Instance.OpenPanel(typeof(RuneFragmentInformationDialog), data);
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        // IsMaterial is set true for every item. The prefix stays "+" for gold, experience, VIP,
        // resources and types the switch does not list.
        IsMaterial = true;
        string prefix = "+";

        if (_presentData != null)
        {
            // Countable goods (items, units, materials, jewels, rune slots and rune fragments)
            // switch the prefix to "x". A Resource present only records its resource type for the
            // next switch.
            switch (_presentData.Type)
            {
                case PresentType.Gold:
                    SetImageFromResource(IconProperty, "bonuses/gold");
                    break;
                case PresentType.Experience: 
                    SetImageFromResource(IconProperty, "bonuses/xp");
                    break;
                case PresentType.Vip:
                    SetImageFromResource(IconProperty, "bonuses/vip");
                    break;
                case PresentType.Item:
                    prefix = "x";
                    SetImage(IconProperty, CoreBase.Game.Dictionary.Items[_presentData.ItemId].IconURL);
                    break;
                case PresentType.Unit:
                    prefix = "x";
                    SetImage(IconProperty, DataHelper.GetUnitIcon(CoreBase.Game.Dictionary.Units[_presentData.UnitId]));
                    break;
                case PresentType.Material :
                    prefix = "x";
                    SetImage(IconProperty, CoreBase.Game.Dictionary.Materials[_presentData.MaterialId].Icon);
                    // The background path ends in the numeric class value; a class value of 3
                    // gives material_background3.
                    SetImageFromResource(ImageBackgroundProperty, "materialClassBackground/material_background" + ((int)_presentData.MaterialClassType));
                    break;
                case PresentType.Jewel:
                    prefix = "x";
                    InitStoneIcon(CoreBase.Game.Dictionary.Jewels[_presentData.JewelryType]);
                    break;
                case PresentType.RuneSlot:
                    prefix = "x";
                    InitStoneIcon(CoreBase.Game.Dictionary.Runes[_presentData.RuneType]);
                    break;
                case PresentType.RuneFragment:
                    prefix = "x";
                    ShowInfoIcon = true;
                    SetImage(IconProperty, CoreBase.Game.Dictionary.RuneFragments[_presentData.RuneFragmentType].Icon);
                    break;
                case PresentType.Resource:
                    _resourceType = _presentData.Resource;
                    break;
            }
            _count = _presentData.Value;
        }

        // Runs for both constructors: resource-only items and Resource presents get a market icon
        // here. Resource types the switch does not list set no icon here.
        if (_resourceType != ResourceType.ResourceTypeNotDefined)
        {
            switch (_resourceType)
            {
                case ResourceType.Food:
                    SetImageFromResource(IconProperty, "market/market_food");
                    break;
                case ResourceType.Wood:
                    SetImageFromResource(IconProperty, "market/market_wood");
                    break;
                case ResourceType.Iron:
                    SetImageFromResource(IconProperty, "market/market_metal");
                    break;
                case ResourceType.Stone:
                    SetImageFromResource(IconProperty, "market/market_stone");
                    break;
                case ResourceType.Silver:
                    SetImageFromResource(IconProperty, "market/market_silver");
                    break;
            } 
        }

        // A material with Value 1500 becomes "x" followed by the separator-formatted number, or by
        // ConvertDoubleNumberToString on the small prefab.
        Count = prefix + (_isSmallPrefab ? Helper.ConvertDoubleNumberToString(_count) : Helper.FormatNumberWithSeparator(_count));
        // Rune fragments use the info icon instead of a hint. For all other items the hint is
        // registered only if the data holds one, and ItemClickHandler supplies its text.
        if (!ShowInfoIcon)
        {
            _hint = Data.Get<HintControl>("hint");

            if (_hint != null)
            {
                _hint.RegisterTarget(Instance, Instance, Parent, ItemClickHandler, null, 5, -1, 720);
            }
        }
    }

    /// <summary>
    /// Shared by jewels and rune slots. It marks the item as a jewel, takes the icon for the
    /// present's class level, and tints the MaterialClass sprite with the class color when that
    /// sprite exists.
    /// </summary>
    private void InitStoneIcon(DictionaryInfo.Stone stone)
    {
        IsJewel = true;
        SetImage(IconProperty, stone.GetIconByLevel(_presentData.MaterialClassType));
        UISprite sprite = FindAndGetComponent<UISprite>("Tile/IconContainer/MaterialClass");
        if (sprite)
        {
            Color color;
            NguiColorBinding.HexToColor(DataHelper.GetMaterialClassTypeColor(_presentData.MaterialClassType, false), out color);
            sprite.color = color;
        }
    }

    /// <summary>
    /// Returns the localized name for a present type. Unit names fall back to the dictionary name
    /// when the localized one is empty, and unknown types return the enum name.
    /// </summary>
    private string GetPresentDescription(Data.PresentData present)
    {
        switch(present.Type)
        {
            case PresentType.Experience:
                return Language.Common.Experience;
            case PresentType.Gold:
                return Language.Common.Gold;
            case PresentType.Item:
                return Language.Items.Name[present.ItemId];
            case PresentType.Resource:
                return GetResourcePresentDescription(present.Resource);
            case PresentType.Unit:
                string unitName = DataHelper.GetUnitName(present.UnitId);
                if (string.IsNullOrEmpty(unitName))
                {
                    unitName = CoreBase.Game.Dictionary.Units[present.UnitId].Name;
                }
                return unitName;
            case PresentType.Material:
                // Material text is the name, then a "[-]" that closes an earlier color, then the
                // class name in parentheses in the class color. A class not listed here breaks
                // out, and the method returns an empty string.
                switch(present.MaterialClassType)
                 {
                     case MaterialClassType.Legendary:
                         return Language.Materials.Name[present.MaterialId] + "[-] " + colorsHelper.GetLegendaryColor() + "(" + Language.Forge_Dialog.Material_Types[(int)(present.MaterialClassType)] + ")";
                     case MaterialClassType.Epic:
                         return Language.Materials.Name[present.MaterialId] + "[-] " + colorsHelper.GetEpicColor() + "(" + Language.Forge_Dialog.Material_Types[(int)(present.MaterialClassType)] + ")";
                     case MaterialClassType.Magic:
                         return Language.Materials.Name[present.MaterialId] + "[-] " + colorsHelper.GetMagicColor() + "(" + Language.Forge_Dialog.Material_Types[(int)(present.MaterialClassType)] + ")";
                     case MaterialClassType.Unusual:
                         return Language.Materials.Name[present.MaterialId] + "[-] " + colorsHelper.GetUnusualColor() + "(" + Language.Forge_Dialog.Material_Types[(int)(present.MaterialClassType)] + ")";
                     case MaterialClassType.Usual:
                         return Language.Materials.Name[present.MaterialId] + "[-] " + colorsHelper.GetUsualColor() + "(" + Language.Forge_Dialog.Material_Types[(int)(present.MaterialClassType)] + ")";
                     case MaterialClassType.Simple:
                         return Language.Materials.Name[present.MaterialId] + "[-] " + colorsHelper.GetSimpleColor() + "(" + Language.Forge_Dialog.Material_Types[(int)(present.MaterialClassType)] + ")";
                 }
            	break;
            case PresentType.Vip:
                return Language.Bank_Dialog.VipPoints;
            case PresentType.LoyaltyPoints:
                return Language.Common.PointsOfLoyalty;
            case PresentType.MeritPoints:
                return Language.Common.PointsOfValour;
            case PresentType.Jewel:
                return GetStonePresentDescription(CoreBase.Game.Dictionary.Jewels[present.JewelryType], present.MaterialClassType);
            case PresentType.RuneSlot:
                return GetStonePresentDescription(CoreBase.Game.Dictionary.Runes[present.RuneType], present.MaterialClassType);
            case PresentType.RuneFragment:
                DictionaryInfo.RuneFragment runeFragment = CoreBase.Game.Dictionary.RuneFragments[present.RuneFragmentType];
                return runeFragment.Name;
            default:
                return present.Type.ToString();
        }

        return string.Empty;
    }

    /// <summary>
    /// Starts with the stone name and appends its class name in the class color, closed by "[-]".
    /// It then adds one line per boost of that class, with the localized bonus name and "(+value)".
    /// The last FormatNumberWithSeparator argument is false only for JewelryDurability boosts.
    /// </summary>
    private string GetStonePresentDescription(DictionaryInfo.Stone stone, MaterialClassType classType)
    {
        System.Text.StringBuilder sb = new System.Text.StringBuilder(stone.Name);
        IStoneProvider provider = StoneProvider.GetProviderByStone(stone);
        sb.AppendFormat("{0} ({1})[-]", GetColorByMaterialClass(classType), provider.TextProvider.ClassName(classType));
        foreach (StoneBoost boost in stone.Boosts[classType])
        {
            sb.AppendFormat("\n{0} (+{1})", Language.Forge_Dialog.BonusesOfMaterialsForCraft[(int)boost.Type], Helper.FormatNumberWithSeparator(boost.Value, ",", boost.Type != CharacterType.JewelryDurability));
        }
        return sb.ToString();
    }

    /// <summary>
    /// Returns the class color markup from colorsHelper; an unlisted class gives an empty string,
    /// so no color is inserted.
    /// </summary>
    private string GetColorByMaterialClass(MaterialClassType classType)
    {
        switch (classType)
        {
            case MaterialClassType.Legendary:
                return colorsHelper.GetLegendaryColor();
            case MaterialClassType.Epic:
                return colorsHelper.GetEpicColor();
            case MaterialClassType.Magic:
                return colorsHelper.GetMagicColor();
            case MaterialClassType.Unusual:
                return colorsHelper.GetUnusualColor();
            case MaterialClassType.Usual:
                return colorsHelper.GetUsualColor();
            case MaterialClassType.Simple:
                return colorsHelper.GetSimpleColor();
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Returns the localized resource name; ResourceTypeNotDefined and other unlisted types give an
    /// empty string.
    /// </summary>
    private string GetResourcePresentDescription(ResourceType type)
    {
        switch (type)
        {
            case ResourceType.Wood:
                return Language.Common.Wood;
            case ResourceType.Stone:
                return Language.Common.Stone;
            case ResourceType.Iron:
                return Language.Common.Metal;
            case ResourceType.Food:
                return Language.Common.Food;
            case ResourceType.Silver:
                return Language.Common.Silver;
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Hint callback: it builds the description each time the hint asks, wraps it in a color tag
    /// and hands it to the hint. It does nothing while CoreBase.Game is null, since the
    /// descriptions read its dictionary.
    /// </summary>
    private void ItemClickHandler()
    {
        if (CoreBase.Game == null)
        {
            return;
        }
        PanelData data = new PanelData();

        string description = _presentData != null
                                 ? GetPresentDescription(_presentData)
                                 : GetResourcePresentDescription(_resourceType);
        
        data.Set( "text", "[FFE49C]"+description+"[-]");

        _hint.SetData(data);
    }
}
