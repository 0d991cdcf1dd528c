/*
 * Builds one present (bonus) entry for the bank panel. The constructor picks a prefab variant,
 * resolves the color helper and sets the hint text. CreateControls then fills the name,
 * description, count and image flags according to the present type, and UpdateImage separately
 * chooses which icon and backdrop to load for that type. All displayed state lives in EZData
 * properties, each with a private backing field, an accessor and a typed wrapper. UpdateImage is
 * public and is not called from this class itself.
 */
using System;
using System.Text;
using Data;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class BankBonusItem : DynamicControl
{
    /// <summary>
    /// Resolved from the IoC container in the constructor; supplies the rarity color tags that
    /// GetMaterialItemName puts in front of the class name.
    /// </summary>
    protected IColorsHelper colorsHelper;

    /// <summary>
    /// The prefab path is "BankPanel/BankBonusItem" plus a suffix from GetDetailPrefab, which is
    /// computed before the constructor body runs.
    /// </summary>
    public BankBonusItem(PresentData presentData, bool isInDetail = false) : base($"BankPanel/BankBonusItem{ GetDetailPrefab(presentData, isInDetail) }")
	{
        PresentData = presentData;
        colorsHelper = IoCSetup.Resolve<IColorsHelper>();

        // Must follow the PresentData assignment, because the hint reads PresentData.Value.
        // Because the method is virtual, an override also runs here, before the body of any
        // subclass constructor.
        SetHintText(presentData);
    }

    /// <summary>
    /// UpdateImage fills ImageProperty for item, material, armor and rune fragment presents.
    /// UnitProperty takes the experience, gold, resource, unit and coin icons.
    /// ImageBackgroundProperty takes the material-class backdrop.
    /// </summary>
    private readonly EZData.Property<Texture2D> _privateImageProperty = new EZData.Property<Texture2D>();
	
	public EZData.Property<Texture2D> ImageProperty 
	{ 
		get { return _privateImageProperty; } 
	}

    public Texture2D Image
    {
		get { return ImageProperty.GetValue(); }
		set { ImageProperty.SetValue(value); }
    }

    /// <summary>
    /// CreateControls sets this true, together with NotURLImagePath, for the loyalty and honor
    /// presents, and false for the other named types.
    /// </summary>
    private readonly EZData.Property<bool> _privateNotURLImageProperty = new EZData.Property<bool>();

    public EZData.Property<bool> NotURLImageProperty
    {
        get { return _privateNotURLImageProperty; }
    }

    public bool NotURLImage
    {
        get { return NotURLImageProperty.GetValue(); }
        set { NotURLImageProperty.SetValue(value); }
    }
    
    private readonly EZData.Property<string> _privateNotURLImagePathProperty = new EZData.Property<string>();

    public EZData.Property<string> NotURLImagePathProperty
    {
        get { return _privateNotURLImagePathProperty; }
    }

    public string NotURLImagePath
    {
        get { return NotURLImagePathProperty.GetValue(); }
        set { NotURLImagePathProperty.SetValue(value); }
    }

    private readonly EZData.Property<Texture2D> _privateImageBackgroundProperty = new EZData.Property<Texture2D>();
	
	public EZData.Property<Texture2D> ImageBackgroundProperty 
	{ 
		get { return _privateImageBackgroundProperty; } 
	}

    public Texture2D ImageBackground
    {
		get { return ImageBackgroundProperty.GetValue(); }
		set { ImageBackgroundProperty.SetValue(value); }
    }

	private readonly EZData.Property<bool> _privateShowBorderProperty = new EZData.Property<bool>();
	
	public EZData.Property<bool> ShowBorderProperty 
	{ 
		get { return _privateShowBorderProperty; } 
	}

    public bool ShowBorder
    {
		get { return ShowBorderProperty.GetValue(); }
		set { ShowBorderProperty.SetValue(value); }
    }
    
    private readonly EZData.Property<string> _privateCountProperty = new EZData.Property<string>();

    public EZData.Property<string> CountProperty
    {
        get { return _privateCountProperty; }
    }

    public string Count
    {
        get { return CountProperty.GetValue(); }
        set { CountProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateDescriptionProperty = new EZData.Property<string>();

    public EZData.Property<string> DescriptionProperty
    {
        get { return _privateDescriptionProperty; }
    }

    public string Description
    {
        get { return DescriptionProperty.GetValue(); }
        set { DescriptionProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateItemNameProperty = new EZData.Property<string>();

    public EZData.Property<string> ItemNameProperty
    {
        get { return _privateItemNameProperty; }
    }

    public string ItemName
    {
        get { return ItemNameProperty.GetValue(); }
        set { ItemNameProperty.SetValue(value); }
    }

    private readonly EZData.Property<Texture2D> _privateUnitProperty = new EZData.Property<Texture2D>();

    public EZData.Property<Texture2D> UnitProperty
    {
        get { return _privateUnitProperty; }
    }

    public Texture2D Unit
    {
        get { return UnitProperty.GetValue(); }
        set { UnitProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateTierIconProperty = new EZData.Property<string>();

    public EZData.Property<string> TierIconProperty
    {
        get { return _privateTierIconProperty; }
    }

    public string TierIcon
    {
        get { return TierIconProperty.GetValue(); }
        set { TierIconProperty.SetValue(value); }
    }

    private readonly EZData.Property<bool> _privateUnitIconVisibleProperty = new EZData.Property<bool>();

    public EZData.Property<bool> UnitIconVisibleProperty
    {
        get { return _privateUnitIconVisibleProperty; }
    }

    public bool UnitIconVisible
    {
        get { return UnitIconVisibleProperty.GetValue(); }
        set { UnitIconVisibleProperty.SetValue(value); }
    }
    
    private readonly EZData.Property<bool> _privateBackgroundImageVisibleProperty = new EZData.Property<bool>();

    public EZData.Property<bool> BackgroundImageVisibleProperty
    {
        get { return _privateBackgroundImageVisibleProperty; }
    }

    public bool BackgroundImageVisible
    {
        get { return BackgroundImageVisibleProperty.GetValue(); }
        set { BackgroundImageVisibleProperty.SetValue(value); }
    }
    
    private readonly EZData.Property<string> _privateHintTextProperty = new EZData.Property<string>();

    public EZData.Property<string> HintTextProperty
    {
        get { return _privateHintTextProperty; }
    }

    public string HintText
    {
        get { return HintTextProperty.GetValue(); }
        set { HintTextProperty.SetValue(value); }
    }

    /// <summary>
    /// Set once in the constructor. The hint, image and text fill methods all read from it.
    /// </summary>
    public PresentData PresentData { get; private set; }

    /// <summary>
    /// Static because it is called in the base constructor argument, where instance members are not
    /// available. Example: a Unit present with isInDetail true gives
    /// "BankPanel/BankBonusItemInDetailUnit", any other type in detail gives "...InDetail", and
    /// isInDetail false gives plain "BankPanel/BankBonusItem".
    /// </summary>
    private static string GetDetailPrefab(PresentData data, bool isInDetail)
    {
        return isInDetail
            ? data.Type == PresentType.Unit
                ? "InDetailUnit"
                : "InDetail"
            : string.Empty;
    }

    protected virtual void SetHintText(PresentData presentData)
    {
        // The [-] after the description closes a color tag, and the amount follows in FEDF03. For
        // a Value of 1500 the tail is "x" followed by 1500 as formatted by the separator helper.
        HintText = $"{DataHelper.GetPresentDescription(presentData)}[-][FEDF03] x{Helper.FormatNumberWithSeparator(PresentData.Value)}[-]";
    }

    protected virtual void SetUnitTier(int level)
    {
        // The level comes from the unit's Tier cast to int, so tier 3 yields "tier_3".
        TierIcon = $"tier_{level}";
    }

    public void UpdateImage()
    {
        // Defaults for every call: unit icon shown, backdrop hidden. Item, material, armor and
        // rune fragment presents then hide the unit icon, and material and armor presents show the
        // backdrop.
        UnitIconVisible = true;
        BackgroundImageVisible = false;

        // HLoyalty, HHonor and any other type not listed here leave all images untouched, keeping
        // only the two visibility defaults above.
        switch (PresentData.Type)
        {
            case PresentType.Experience:
                SetImageFromResource(UnitProperty, "bonuses/xp", false);
                break;
            case PresentType.Gold:
                SetImageFromResource(UnitProperty, "bonuses/gold", false);
                break;
            case PresentType.Item:
                // An unknown item id is skipped without a log, so Image stays unset while the unit
                // icon is still hidden below.
                if (CoreBase.Game.Dictionary.Items.ContainsKey(PresentData.ItemId))
                {
                    SetImage(ImageProperty, CoreBase.Game.Dictionary.Items[PresentData.ItemId].IconURL);
                }

	            UnitIconVisible = false;
                break;
            case PresentType.Resource:
                switch (PresentData.Resource)
                {
                    case ResourceType.Wood:
                        SetImageFromResource(UnitProperty, "market/market_wood", false);
                        break;
                    case ResourceType.Stone:
                        SetImageFromResource(UnitProperty, "market/market_stone", false);
                        break;
                    case ResourceType.Metal:
                        SetImageFromResource(UnitProperty, "market/market_metal", false);
                        break;
                    case ResourceType.Food:
                        SetImageFromResource(UnitProperty, "market/market_food", false);
                        break;
                    case ResourceType.Silver:
                        SetImageFromResource(UnitProperty, "market/market_silver", false);
                        break;
                }
                break;
            case PresentType.Unit:
                // A missing unit is logged instead, and the tier icon is set only when the unit is
                // found.
                if (CoreBase.Game.Dictionary.Units.ContainsKey(PresentData.UnitId))
                {
                    var unit = CoreBase.Game.Dictionary.Units[PresentData.UnitId];
                    SetImage(UnitProperty, DataHelper.GetUnitIcon(unit));
                    SetUnitTier((int)unit.Tier);
                }
                else
                {
                    CoreBase.LogError("Can't find unit data in dictionary with id '{0}'", PresentData.UnitId);
                }
                break;
            case PresentType.Material:
                UnitIconVisible = false;
                BackgroundImageVisible = true;

                // Unlike the item and unit cases, no ContainsKey check comes before this lookup.
                SetImage(ImageProperty, CoreBase.Game.Dictionary.Materials[PresentData.MaterialId].Icon);
                // The backdrop sprite name ends with the material class's integer value; for
                // example, class value 2 gives
                // "materialClassBackground/little_material_background2".
                SetImageFromResource(ImageBackgroundProperty,
                    "materialClassBackground/little_material_background" + (int) PresentData.MaterialClassType);
                break;
            case PresentType.Armor:
                UnitIconVisible = false;
                BackgroundImageVisible = true;

                // Armor uses the same material-class backdrop as materials, keyed by
                // PresentData.MaterialClassType.
                SetImage(ImageProperty, CoreBase.Game.Dictionary.Armors[PresentData.ArmorId].IconURL);
                SetImageFromResource(ImageBackgroundProperty,
                    "materialClassBackground/little_material_background" + (int) PresentData.MaterialClassType);
                break;
            case PresentType.Coins:
                SetImageFromResource(UnitProperty, "bonuses/vip", false);
                break;
            case PresentType.RuneFragment:
                UnitIconVisible = false;
                // Rune fragments are keyed by RuneFragmentType, not by an id, and get no backdrop.
                SetImage(ImageProperty, CoreBase.Game.Dictionary.RuneFragments[PresentData.RuneFragmentType].Icon);
                break;
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        // Collects the count prefix. Item, unit, material, armor and rune fragment presents append
        // "x" here, and every other type gets "+" after the switch.
        var countStrBuilder = new StringBuilder();
        string data;
        switch (PresentData.Type)
        {
            case PresentType.Experience:
                data = Language.Common.Experience;
                Description = data;
                ItemName = data;

                NotURLImage = false;
                ShowBorder = true;
                break;
            case PresentType.Gold:
                ShowBorder = true;
                data = Language.Common.Gold;
                Description = data;
                ItemName = data;

                NotURLImage = false;
                ShowBorder = true;
                break;
            case PresentType.Item:
                ShowBorder = true;
                NotURLImage = false;

                data = Language.Items.Name[PresentData.ItemId];
                Description = data;
                ItemName = data;

                countStrBuilder.Append("x");
                break;
            case PresentType.Resource:
                // Set true first, then each of the five named resources sets it back to false.
                NotURLImage = true;
                ShowBorder = true;

                switch (PresentData.Resource)
                {
                    case ResourceType.Wood:
                        data = Language.Common.Wood;
                        Description = data;
                        ItemName = data;
                        NotURLImage = false;
                        break;
                    case ResourceType.Stone:
                        data = Language.Common.Stone;
                        Description = data;
                        ItemName = data;
                        NotURLImage = false;
                        break;
                    case ResourceType.Metal:
                        data = Language.Common.Metal;
                        Description = data;
                        ItemName = data;
                        NotURLImage = false;
                        break;
                    case ResourceType.Food:
                        data = Language.Common.Food;
                        Description = data;
                        ItemName = data;
                        NotURLImage = false;
                        break;
                    case ResourceType.Silver:
                        data = Language.Common.Silver;
                        Description = data;
                        ItemName = data;
                        NotURLImage = false;
                        break;
                }
                break;
            case PresentType.Unit:
                ShowBorder = true;
                data = DataHelper.GetUnitName(PresentData.UnitId);
                Description = data;
                ItemName = data;
                NotURLImage = false;

                countStrBuilder.Append("x");
                break;
            case PresentType.Material:
                ShowBorder = true;
                countStrBuilder.Append("x");

                // ItemName carries the color tags built by GetMaterialItemName, while Description
                // is the plain localized text.
                ItemName = GetMaterialItemName();
                Description = Language.Materials.Description[PresentData.MaterialId];
                NotURLImage = false;
                break;
            case PresentType.Armor:
                ShowBorder = true;
                countStrBuilder.Append("x");

                // Armor shares the material naming path; GetMaterialItemName switches to the armor
                // name when the present type is Armor.
                ItemName = GetMaterialItemName();
                Description = Language.Armors.Armors_Description[PresentData.ArmorId];
                NotURLImage = false;
                break;
            case PresentType.Coins:
                data = Language.Bank_Dialog.VipPoints;
                Description = data;
                ItemName = data;
                NotURLImage = false;
                ShowBorder = true;
                break;
            case PresentType.HLoyalty:
                ShowBorder = true;
                data = Language.Common.PointsOfLoyalty;
                Description = data;
                ItemName = data;
                NotURLImage = true;
                NotURLImagePath = "loyalnost";
                break;
            case PresentType.HHonor:
                ShowBorder = true;
                data = Language.Common.PointsOfValour;
                Description = data;
                ItemName = data;
                NotURLImage = true;
                NotURLImagePath = "doblest";
                break;
            case PresentType.RuneFragment:
                countStrBuilder.Append("x");
                ShowBorder = true;
                NotURLImage = false;

                // The rune fragment name is read from the game dictionary rather than from the
                // Language tables used by the other cases.
                data = CoreBase.Game.Dictionary.RuneFragments[PresentData.RuneFragmentType].Name;
                Description = data;
                ItemName = data;
                break;
            // Types not handled above show the enum name as text and set neither NotURLImage nor
            // ShowBorder.
            default:
                data = PresentData.Type.ToString();
                Description = data;
                ItemName = data;
                break;
        }

        // Example: a Gold present with Value 500 gets "+" followed by the formatted 500, while a
        // Unit present with Value 3 gets "x" followed by the formatted 3.
        if (countStrBuilder.Length == 0)
        {
            countStrBuilder.Append("+");
        }

        countStrBuilder.Append(Helper.FormatNumberWithSeparator(PresentData.Value));
        Count = countStrBuilder.ToString();
    }

    /// <summary>
    /// Builds the name (the armor's for an armor present, else the material's) with the main color,
    /// then the class name in parentheses colored by rarity;
    /// Unlisted classes get no color tag, so the closing [-] pops an earlier color.
    /// </summary>
    private string GetMaterialItemName()
    {
        string hex = string.Empty;
        // The hex value comes from the color helper for each listed class and is placed before the
        // parenthesised class name.
        switch (PresentData.MaterialClassType)
        {
            case MaterialClassType.Legendary:
                hex = colorsHelper.GetLegendaryColor();
                break;
            case MaterialClassType.Epic:
                hex = colorsHelper.GetEpicColor();
                break;
            case MaterialClassType.Magic:
                hex = colorsHelper.GetMagicColor();
                break;
            case MaterialClassType.Unusual:
                hex = colorsHelper.GetUnusualColor();
                break;
            case MaterialClassType.Usual:
                hex = colorsHelper.GetUsualColor();
                break;
            case MaterialClassType.Simple:
                hex = colorsHelper.GetSimpleColor();
                break;
        }

        // For an Epic armor the result is the main color tag, the armor name, [-], a space, the
        // epic color tag, then "(" plus Material_Types at index (int)Epic plus ")", and a final
        // [-].
        return $"{GetHitDescriptionMainColor()}{(PresentData.Type == PresentType.Armor ? Language.Armors.Armors_Name[PresentData.ArmorId] : Language.Materials.Name[PresentData.MaterialId]).Value}[-]" +
            $" {hex}({Language.Forge_Dialog.Material_Types[(int)PresentData.MaterialClassType].Value})[-]";
    }

    /// <summary>
    /// Overridable opening color tag for the name part of GetMaterialItemName; the default is
    /// FFE49C.
    /// </summary>
    protected virtual string GetHitDescriptionMainColor()
    {
        return @"[FFE49C]";
    }
}
