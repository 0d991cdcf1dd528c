/*
 * Renders one reward row: a coloured title, a coloured count and one of three icon kinds chosen
 * through the integer VisibleIcon property. CreateControls maps the present type to a localized
 * title and to either a named sprite, an item or material texture, or a unit texture. It then
 * writes the count with "+" for amounts or "x" for items, units and materials. A second path,
 * ApplyAlternativePresents, builds the row from stored present and resource types and a signed,
 * rounded-up value instead of from PresentData. Subclasses can change the colour wrapping and the
 * alternative icons through the virtual members.
 */
using System;
using Data;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class KvkCompetitionAwardsListItemControl : DynamicControl
{
    /// <summary>
    /// Stored in VisibleIcon as its int value. NotURL selects the sprite named by NotURLImagePath,
    /// Unit selects the PresentUnitIcon texture and Other selects the PresentIcon texture.
    /// </summary>
    private enum VisibleIconType
    {
        NotURL,
        Unit,
        Other
    }

    /// <summary>
    /// The value and sign here are read only by SetPresentValue on the alternative path.
    /// </summary>
    protected double _presentValue;
    protected bool _increment;

	private readonly PresentData _present;
    /// <summary>
    /// When true, the title and count use the second pair of colour codes.
    /// </summary>
    private bool _alternateTextColour;

    private PresentType _presentType;
    private ResourceType _resourceType;
    /// <summary>
    /// When true, CreateControls ignores PresentData entirely and takes the alternative path.
    /// </summary>
    private bool _noData;

    private readonly Property<string> _privateTitleProperty = new Property<string>();

	public Property<string> TitleProperty
	{
	    get { return _privateTitleProperty; }
	}

	public string Title
	{
	    get { return TitleProperty.GetValue(); }
        set { TitleProperty.SetValue(value); }
	}

	private readonly Property<string> _privateCountProperty = new Property<string>();

	public Property<string> CountProperty
	{
	    get { return _privateCountProperty; }
	}

	public string Count
	{
	    get { return CountProperty.GetValue(); }
        set { CountProperty.SetValue(value); }
	}

	private readonly Property<string> _privateNotURLImagePathProperty = new Property<string>();

	public Property<string> NotURLImagePathProperty
	{
	    get { return _privateNotURLImagePathProperty; }
	}

	public string NotURLImagePath
	{
	    get { return NotURLImagePathProperty.GetValue(); }
        set { NotURLImagePathProperty.SetValue(value); }
	}

	private readonly Property<Texture2D> _privatePresentIconProperty = new Property<Texture2D>();

	public Property<Texture2D> PresentIconProperty
	{
	    get { return _privatePresentIconProperty; }
	}

	public Texture2D PresentIcon
	{
	    get { return PresentIconProperty.GetValue(); }
        set { PresentIconProperty.SetValue(value); }
	}

	private readonly Property<Texture2D> _privatePresentUnitIconProperty = new Property<Texture2D>();

	public Property<Texture2D> PresentUnitIconProperty
	{
	    get { return _privatePresentUnitIconProperty; }
	}

	public Texture2D PresentUnitIcon
	{
	    get { return PresentUnitIconProperty.GetValue(); }
        set { PresentUnitIconProperty.SetValue(value); }
	}

	private readonly Property<int> _privateVisibleIconProperty = new Property<int>();

	public Property<int> VisibleIconProperty
	{
	    get { return _privateVisibleIconProperty; }
	}

	public int VisibleIcon
	{
	    get { return VisibleIconProperty.GetValue(); }
        set { VisibleIconProperty.SetValue(value); }
	}

	public KvkCompetitionAwardsListItemControl(PresentData present, bool alternateTextColour = false) : base("Competitions/Kingdom/Stages/KvkCompetitionAwardsListItemControl")
	{
		_present = present;
	    _alternateTextColour = alternateTextColour;
	}

	protected override void CreateControls()
	{
	    base.CreateControls();

        if (_noData)
        {
            ApplyAlternativePresents();
            return;
        }

		// Amount-like rewards are prefixed with "+", and countable ones switch to "x". For
		// example, an item present of value 3 gives "x3" before the colour codes are added.
		var countOperator = "+";

		switch (_present.Type)
		{
			case PresentType.Experience:
			    // Assigning TitleText goes through the colour wrapping below rather than setting
			    // Title directly.
			    TitleText = Language.Common.Experience;
			    VisibleIcon = (int) VisibleIconType.NotURL;
				NotURLImagePath = "icon_01_xp";
				break;
			case PresentType.Gold:
			    TitleText = Language.Common.Gold;
			    VisibleIcon = (int)VisibleIconType.NotURL;
				NotURLImagePath = "resource_gold";
				break;
			case PresentType.Item:
				countOperator = "x";
				TitleText = (string)Language.Items.Name[_present.ItemId];
				SetImage(PresentIconProperty, CoreBase.Game.Dictionary.Items[_present.ItemId].IconURL);
			    VisibleIcon = (int)VisibleIconType.Other;
                break;
			// A resource not listed below leaves the title and sprite unset, but the count is
			// still written.
			case PresentType.ResourceProductionPercent:
			    VisibleIcon = (int) VisibleIconType.NotURL;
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
					case ResourceType.Metal:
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
			// The unit icon goes to its own texture property, separate from the item and material
			// icon.
			case PresentType.Unit:
				countOperator = "x";
			    TitleText = DataHelper.GetUnitName(_present.UnitId);
				SetImage(PresentUnitIconProperty, DataHelper.GetUnitIcon(CoreBase.Game.Dictionary.Units[_present.UnitId]));
			    VisibleIcon = (int)VisibleIconType.Unit;
                break;
			case PresentType.Material:
				countOperator = "x";
			    TitleText = Language.Materials.Name[_present.MaterialId].ToString();
				SetImage(PresentIconProperty, CoreBase.Game.Dictionary.Materials[_present.MaterialId].Icon);
			    VisibleIcon = (int)VisibleIconType.Other;
                break;
		    case PresentType.VipPoints:
		        TitleText = Language.Bank_Dialog.VipPoints;
                VisibleIcon = (int)VisibleIconType.NotURL;
		        NotURLImagePath = "icon_75_vip_points";
		        break;

            case PresentType.PointsOfLoyalty:
                TitleText = Language.Common.PointsOfLoyalty;
                VisibleIcon = (int)VisibleIconType.NotURL;
                NotURLImagePath = "loyalnost";
                break;

            case PresentType.PointsOfValour:
                TitleText = Language.Common.PointsOfValour;
                VisibleIcon = (int)VisibleIconType.NotURL;
                NotURLImagePath = "doblest";
                break;

            // Unknown types show the enum name as the title and set no icon.
            default:
			    TitleText = _present.Type.ToString();
				break;
		}

        CountValue = countOperator + Helper.FormatNumberWithSeparator(_present.Value, ",");
    }

    /// <summary>
    /// Only PointsOfValour and ResourceProductionPercent set a title and icon here. Any other
    /// stored type gets only the signed count.
    /// </summary>
    private void ApplyAlternativePresents()
    {

        switch (_presentType)
        {
            case PresentType.PointsOfValour:
                TitleText = Language.Common.PointsOfValour;
                VisibleIcon = (int)VisibleIconType.NotURL;
                NotURLImagePath = "doblest";
                break;

            case PresentType.ResourceProductionPercent:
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
                    case ResourceType.Metal:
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
    /// Returns sprite names for the alternative path. Silver maps to a different sprite from the
    /// one CreateControls uses, and any other resource yields an empty name.
    /// </summary>
    protected virtual string GetAlternativePresentIcon(ResourceType type)
    {
        switch (type)
        {
            case ResourceType.Wood:
                return "icon_18_wood_production";
            case ResourceType.Stone:
                return "icon_19_stone_production";
            case ResourceType.Metal:
                return "icon_20_metal_production";
            case ResourceType.Food:
                return "icon_17_food_production";
            case ResourceType.Silver:
                return "icon_21_silver_production_color";
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Write-only. Wraps the text in an NGUI colour tag, "[553615]" by default or "[dca563]" with
    /// alternate colours, closes it with "[-]" and stores it in Title.
    /// </summary>
    protected virtual string TitleText
    {
        set { Title = (!_alternateTextColour ? "[553615]" : "[dca563]") + value + "[-]"; }
    }

    /// <summary>
    /// Applies the same wrapping to the count, using "[8E0802]" or "[ffe49c]".
    /// </summary>
    protected virtual string CountValue
    {
        set { Count = (!_alternateTextColour ? "[8E0802]" : "[ffe49c]") + value + "[-]"; }
    }

    /// <summary>
    /// Rounds up before formatting, so a value of 12.2 with _increment false shows "-13".
    /// </summary>
    protected virtual void SetPresentValue()
    {
        CountValue = (_increment ? "+" : "-") + Helper.FormatNumberWithSeparator(Math.Ceiling(_presentValue), ",");
    }
}
