/*
 * Renders one prize row: a coloured title, a coloured count prefixed with "+", "x" or "-", and an
 * icon chosen through VisibleIcon among a sprite name, a unit texture and another texture. One
 * constructor takes a PresentData and maps its type to a title and icon. The other takes a raw
 * value with present and resource types and sets _noData, sending CreateControls down the
 * alternative path. Title and count are written through write-only wrappers that add NGUI colour
 * tags, with a second palette when alternateTextColour is set. Subclasses can override the icon
 * lookup, the colour wrappers and the value formatting.
 */
using System;
using Data;
using UnityEngine;
using Braredex.Vikings.Server.API.Dictionary;
using CompetitionsType = Braredex.Vikings.Server.API.Dictionary.CompetitionsType;

/// <summary>
/// Класс предоставляющий для конкретного приза, информацию, необходимую для отображения
/// </summary>
public class CompetitionAwardsListItemControl : DynamicControl
{
    /// <summary>
    /// Raw amount used on the alternative path; SetPresentValue rounds it up for display.
    /// </summary>
    protected double _presentValue;
    /// <summary>
    /// Chooses the sign of the alternative count: "+" when true, "-" when false.
    /// </summary>
    protected bool _increment;
    /// <summary>
    /// Only the PresentData constructor sets this; on the alternative path it stays null and is
    /// never read.
    /// </summary>
    private readonly PresentData _present;
    private bool _alternateTextColour;
    private PresentType _presentType;
    private ResourceType _resourceType;
    /// <summary>
    /// Set only by the value constructor. The PresentData constructor leaves it false, so
    /// CreateControls reads _present.
    /// </summary>
    private bool _noData;
    /// <summary>
    /// Each member is cast to int and stored in VisibleIcon, so the bound value is NotURL = 0, Unit
    /// = 1 and Other = 2. Reordering the members changes which icon is shown.
    /// </summary>
    private enum VisibleIconType
    {
        NotURL,
        Unit,
        Other
    }
    public CompetitionAwardsListItemControl(double presentValue, PresentType presentType, ResourceType resourceType = ResourceType.NotDefined, bool increment = true, bool alternateTextColour = false)
        : base("Competitions/CompetitionAwardsListItemControl")
    {
        _noData = true;
        _presentValue = presentValue;
        _presentType = presentType;
        _resourceType = resourceType;
        _increment = increment;
        _alternateTextColour = alternateTextColour;
    }
    public CompetitionAwardsListItemControl(PresentData present, bool alternateTextColour = false)
        : base("Competitions/CompetitionAwardsListItemControl")
    {
        _present = present;
        _alternateTextColour = alternateTextColour;
    }
    private readonly EZData.Property<string> _privateTitleProperty = new EZData.Property<string>();
    public EZData.Property<string> TitleProperty
    {
        get
        {
            return _privateTitleProperty;
        }
    }
    public string Title
    {
        get
        {
            return TitleProperty.GetValue();
        }
        set
        {
            TitleProperty.SetValue(value);
        }
    }
    private readonly EZData.Property<string> _privateCountProperty = new EZData.Property<string>();
    public EZData.Property<string> CountProperty
    {
        get
        {
            return _privateCountProperty;
        }
    }
    public string Count
    {
        get
        {
            return CountProperty.GetValue();
        }
        set
        {
            CountProperty.SetValue(value);
        }
    }
    private readonly EZData.Property<string> _privateNotURLImagePathProperty = new EZData.Property<string>();
    public EZData.Property<string> NotURLImagePathProperty
    {
        get
        {
            return _privateNotURLImagePathProperty;
        }
    }
    public string NotURLImagePath
    {
        get
        {
            return NotURLImagePathProperty.GetValue();
        }
        set
        {
            NotURLImagePathProperty.SetValue(value);
        }
    }
    private readonly EZData.Property<Texture2D> _privatePresentIconProperty = new EZData.Property<Texture2D>();
    public EZData.Property<Texture2D> PresentIconProperty
    {
        get
        {
            return _privatePresentIconProperty;
        }
    }
    public Texture2D PresentIcon
    {
        get
        {
            return PresentIconProperty.GetValue();
        }
        set
        {
            PresentIconProperty.SetValue(value);
        }
    }
    private readonly EZData.Property<Texture2D> _privatePresentUnitIconProperty = new EZData.Property<Texture2D>();
    public EZData.Property<Texture2D> PresentUnitIconProperty
    {
        get
        {
            return _privatePresentUnitIconProperty;
        }
    }
    public Texture2D PresentUnitIcon
    {
        get
        {
            return PresentUnitIconProperty.GetValue();
        }
        set
        {
            PresentUnitIconProperty.SetValue(value);
        }
    }
    private readonly EZData.Property<int> _privateVisibleIconProperty = new EZData.Property<int>();
    public EZData.Property<int> VisibleIconProperty
    {
        get
        {
            return _privateVisibleIconProperty;
        }
    }
    public int VisibleIcon
    {
        get
        {
            return VisibleIconProperty.GetValue();
        }
        set
        {
            VisibleIconProperty.SetValue(value);
        }
    }
    /// <summary>
    /// The base call comes first, then the alternative path returns early. Items, units and spells
    /// count with "x" (three items give "x3"); other types use "+" (25000 gold gives "+25,000").
    /// The default case shows the enum name and leaves the icon fields untouched.
    /// </summary>
    protected override void CreateControls()
    {
        base.CreateControls();
        if (_noData)
        {
            ApplyAlternativePresents();
            return;
        }
        var plusCounter = "+";
        switch (_present.Type)
        {
            case PresentType.Experience:
                TitleText = Language.Common.Experience;
                VisibleIcon = (int)VisibleIconType.NotURL;
                NotURLImagePath = "icon_01_xp";
                break;
            case PresentType.Gold:
                TitleText = Language.Common.Gold;
                VisibleIcon = (int)VisibleIconType.NotURL;
                NotURLImagePath = "resource_gold";
                break;
            case PresentType.Item:
                plusCounter = "x";
                TitleText = (string)Language.Items.Name[_present.ItemId];
                SetImage(PresentIconProperty, CoreBase.Game.Dictionary.Items[_present.ItemId].IconURL);
                VisibleIcon = (int)VisibleIconType.Other;
                break;
            case PresentType.Mineral:
                VisibleIcon = (int)VisibleIconType.NotURL;
                // VisibleIcon is already NotURL at this point, so a resource outside these five
                // gets no title and no sprite name.
                switch (_present.Resource)
                {
                    case ResourceType.Wood:
                        TitleText = Language.Common.Wood;
                        NotURLImagePath = "icon_18_wood_production";
                        break;
                    case ResourceType.Stone:
                        TitleText = Language.Common.Stone;
                        NotURLImagePath = "icon_19_stone_production";
                        break;
                    case ResourceType.Iron:
                        TitleText = Language.Common.Metal;
                        NotURLImagePath = "icon_20_metal_production";
                        break;
                    case ResourceType.Food:
                        TitleText = Language.Common.Food;
                        NotURLImagePath = "icon_17_food_production";
                        break;
                    case ResourceType.Silver:
                        TitleText = Language.Common.Silver;
                        NotURLImagePath = "icon_21_silver_production";
                        break;
                }
                break;
            case PresentType.Unit:
                plusCounter = "x";
                TitleText = DataHelper.GetUnitName(_present.UnitId, 0);
                SetImage(PresentUnitIconProperty, DataHelper.GetUnitIcon(CoreBase.Game.Dictionary.Units[_present.UnitId], 0));
                VisibleIcon = (int)VisibleIconType.Unit;
                break;
            case PresentType.Spell:
                plusCounter = "x";
                TitleText = Language.Materials.Name[_present.MaterialId].ToString();
                SetImage(PresentIconProperty, CoreBase.Game.Dictionary.Materials[_present.MaterialId].Icon);
                VisibleIcon = (int)VisibleIconType.Other;
                break;
            
            case PresentType.VipPoints:
                TitleText = Language.Bank_Dialog.VipPoints;
                VisibleIcon = (int)VisibleIconType.NotURL;
                NotURLImagePath = "icon_75_vip_points";
                break;
            case PresentType.LoyalityPoints:
                TitleText = Language.Common.PointsOfLoyalty;
                VisibleIcon = (int)VisibleIconType.NotURL;
                NotURLImagePath = "loyalnost";
                break;
            case PresentType.ValorPoints:
                TitleText = Language.Common.PointsOfValour;
                VisibleIcon = (int)VisibleIconType.NotURL;
                NotURLImagePath = "doblest";
                break;
            default:
                TitleText = _present.Type.ToString();
                break;
        }
        CountValue = plusCounter + Helper.FormatNumberWithSeparator(_present.Value, ",", false);
    }

    /// <summary>
    /// Only ValorPoints and Mineral receive a title and an icon, but every type still gets its
    /// count from SetPresentValue. Silver takes the "_color" sprite variant through
    /// GetAlternativePresentIcon, unlike the PresentData path.
    /// </summary>
    private void ApplyAlternativePresents()
    {
        switch (_presentType)
        {
            case PresentType.ValorPoints:
                TitleText = Language.Common.PointsOfValour;
                VisibleIcon = (int)VisibleIconType.NotURL;
                NotURLImagePath = "doblest";
            break;
            case PresentType.Mineral:
                VisibleIcon = (int)VisibleIconType.NotURL;
                switch (_resourceType)
                {
                    case ResourceType.Wood:
                        TitleText = Language.Common.Wood;
                        NotURLImagePath = GetAlternativePresentIcon(_resourceType);
                        break;
                    case ResourceType.Stone:
                        TitleText = Language.Common.Stone;
                        NotURLImagePath = GetAlternativePresentIcon(_resourceType);
                        break;
                    case ResourceType.Iron:
                        TitleText = Language.Common.Metal;
                        NotURLImagePath = GetAlternativePresentIcon(_resourceType);
                        break;
                    case ResourceType.Food:
                        TitleText = Language.Common.Food;
                        NotURLImagePath = GetAlternativePresentIcon(_resourceType);
                        break;
                    case ResourceType.Silver:
                        TitleText = Language.Common.Silver;
                        NotURLImagePath = GetAlternativePresentIcon(_resourceType);
                        break;
                }
                break;
        }
        SetPresentValue();
    }

    /// <summary>
    /// Returns an empty name for resource types not listed. The method is virtual, so a subclass
    /// can supply other sprites.
    /// </summary>
    protected virtual string GetAlternativePresentIcon(ResourceType type)
    {
        switch (type)
        {
            case ResourceType.Wood:
                return "icon_18_wood_production";
            case ResourceType.Stone:
                return "icon_19_stone_production";
            case ResourceType.Iron:
                return "icon_20_metal_production";
            case ResourceType.Food:
                return "icon_17_food_production";
            case ResourceType.Silver:
                return "icon_21_silver_production_color";
        }
        return String.Empty;
    }

    /// <summary>
    /// Wraps the text in NGUI's [rrggbb]...[-] colour markup, using the light tone when
    /// _alternateTextColour is set and the dark tone otherwise.
    /// </summary>
    protected virtual string TitleText
    {
        set
        {
            Title = (_alternateTextColour ? "[dca563]" : "[553615]") + value + "[-]";
        }
    }

    /// <summary>
    /// Uses the same markup as TitleText with its own pair of colours for the two palettes.
    /// </summary>
    protected virtual string CountValue
    {
        set
        {
            Count = (_alternateTextColour ? "[ffe49c]" : "[8E0802]") + value + "[-]";
        }
    }

    /// <summary>
    /// Math.Ceiling rounds the amount up before formatting: 12.2 with _increment true becomes
    /// "+13", and with _increment false it becomes "-13".
    /// </summary>
    protected virtual void SetPresentValue()
    {
        CountValue = (_increment ? "+" : "-") + Helper.FormatNumberWithSeparator(Math.Ceiling(_presentValue), ",", false);
    }
}
