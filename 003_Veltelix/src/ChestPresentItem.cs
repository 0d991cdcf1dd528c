/*
 * Renders one reward tile in the chest row. The constructor stores the present data and a shared
 * hint. CreateControls hides the tile and fills its icon, amount and title from the game
 * dictionaries and localized text, and EnableEffect later fades and scales the tile in. Icon
 * paths, prefix, round frame and colours are picked by present type in virtual members. Clicking
 * the tile sends the shared hint a coloured description built by the same routine that produces
 * the title.
 */
using System.Text;
using Data;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class ChestPresentItem : DynamicControl
{
	protected Data.PresentData _presentData;

	protected IColorsHelper ColorsHelper;

	private HintControl _hint;

	/// <summary>
	/// Copied into ShowScratch when controls are created; it defaults to true.
	/// </summary>
	private bool _showScratch;

	private TweenAlpha _tweenAlpha;

	private TweenScale _tweenScale;

	private readonly EZData.Property<bool> _privatePrizeEnabledProperty = new EZData.Property<bool>();

	private readonly EZData.Property<Texture2D> _privateIconProperty = new EZData.Property<Texture2D>();

	private readonly EZData.Property<bool> _privateShowTileRoundProperty = new EZData.Property<bool>();

	private readonly EZData.Property<bool> _privateIsUnitProperty = new EZData.Property<bool>();

	private readonly EZData.Property<bool> _privateIsJewelProperty = new EZData.Property<bool>();

	private readonly EZData.Property<bool> _privateIsMaterialProperty = new EZData.Property<bool>();

	private readonly EZData.Property<bool> _privateShowScratchProperty = new EZData.Property<bool>();

	private readonly EZData.Property<Texture2D> _privateMaterialClassProperty = new EZData.Property<Texture2D>();

	private readonly EZData.Property<string> _privateValueProperty = new EZData.Property<string>();

	private readonly EZData.Property<string> _privatePrizeTitleProperty = new EZData.Property<string>();

	public EZData.Property<bool> PrizeEnabledProperty
	{
		get
		{
			return _privatePrizeEnabledProperty;
		}
	}

	public bool PrizeEnabled
	{
		get
		{
			return PrizeEnabledProperty.GetValue();
		}
		set
		{
			PrizeEnabledProperty.SetValue(value);
		}
	}

	public EZData.Property<Texture2D> IconProperty
	{
		get
		{
			return _privateIconProperty;
		}
	}

	public Texture2D Icon
	{
		get
		{
			return IconProperty.GetValue();
		}
		set
		{
			IconProperty.SetValue(value);
		}
	}

	public EZData.Property<bool> ShowTileRoundProperty
	{
		get
		{
			return _privateShowTileRoundProperty;
		}
	}

	public bool ShowTileRound
	{
		get
		{
			return ShowTileRoundProperty.GetValue();
		}
		set
		{
			ShowTileRoundProperty.SetValue(value);
		}
	}

	public EZData.Property<bool> IsUnitProperty
	{
		get
		{
			return _privateIsUnitProperty;
		}
	}

	public bool IsUnit
	{
		get
		{
			return IsUnitProperty.GetValue();
		}
		set
		{
			IsUnitProperty.SetValue(value);
		}
	}

	public EZData.Property<bool> IsJewelProperty
	{
		get
		{
			return _privateIsJewelProperty;
		}
	}

	public bool IsJewel
	{
		get
		{
			return IsJewelProperty.GetValue();
		}
		set
		{
			IsJewelProperty.SetValue(value);
		}
	}

	public EZData.Property<bool> IsMaterialProperty
	{
		get
		{
			return _privateIsMaterialProperty;
		}
	}

	public bool IsMaterial
	{
		get
		{
			return IsMaterialProperty.GetValue();
		}
		set
		{
			IsMaterialProperty.SetValue(value);
		}
	}

	public EZData.Property<bool> ShowScratchProperty
	{
		get
		{
			return _privateShowScratchProperty;
		}
	}

	public bool ShowScratch
	{
		get
		{
			return ShowScratchProperty.GetValue();
		}
		set
		{
			ShowScratchProperty.SetValue(value);
		}
	}

	public EZData.Property<Texture2D> MaterialClassProperty
	{
		get
		{
			return _privateMaterialClassProperty;
		}
	}

	public Texture2D MaterialClass
	{
		get
		{
			return MaterialClassProperty.GetValue();
		}
		set
		{
			MaterialClassProperty.SetValue(value);
		}
	}

	public EZData.Property<string> ValueProperty
	{
		get
		{
			return _privateValueProperty;
		}
	}

	public string Value
	{
		get
		{
			return ValueProperty.GetValue();
		}
		set
		{
			ValueProperty.SetValue(value);
		}
	}

	public EZData.Property<string> PrizeTitleProperty
	{
		get
		{
			return _privatePrizeTitleProperty;
		}
	}

	public string PrizeTitle
	{
		get
		{
			return PrizeTitleProperty.GetValue();
		}
		set
		{
			PrizeTitleProperty.SetValue(value);
		}
	}

	public ChestPresentItem(Data.PresentData data, HintControl hint, bool showScratch = true, string prefabName = "ChestPanel/ChestPanelAward")
		: base(prefabName)
	{
		_presentData = data;
		_hint = hint;
		_showScratch = showScratch;
		ColorsHelper = IoCSetup.Resolve<IColorsHelper>();
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		ShowScratch = _showScratch;
		UIWidget uIWidget = FindAndGetComponent<UIWidget>("Tile");
		if ((bool)uIWidget)
		{
			_tweenAlpha = uIWidget.GetComponent<TweenAlpha>();
			_tweenScale = uIWidget.GetComponent<TweenScale>();
			// Alpha is set just above zero and both tweens are disabled, so the tile stays
			// invisible until EnableEffect switches the tweens on.
			uIWidget.alpha = 0.001f;
			_tweenAlpha.enabled = false;
			_tweenScale.enabled = false;
		}
		else
		{
			CoreBase.LogError("Tile not found");
		}
		ApplyPresentData();
		if (_hint != null)
		{
			// Registers this tile with the shared hint, so a click calls ItemClickHandler.
			_hint.RegisterTarget(Instance, Instance, Parent, ItemClickHandler);
		}
	}

	protected virtual string MoneyIconPath
	{
		get
		{
			return "bonuses/gold";
		}
	}

	protected virtual string XpIconPath
	{
		get
		{
			return "bonuses/xp";
		}
	}

	protected virtual string VipIconPath
	{
		get
		{
			return "bonuses/vip";
		}
	}

	/// <summary>
	/// Gold, experience, VIP points and resources take their icon from a built-in resource path.
	/// Items, units, materials, jewels, runes and rune fragments take it from dictionary entries.
	/// Other types and unlisted resources set no icon, but the amount, title and round frame are
	/// set for every type.
	/// </summary>
	protected virtual void ApplyPresentData()
	{
		switch (_presentData.Type)
		{
		case PresentType.Gold:
			SetImageFromResource(IconProperty, MoneyIconPath);
			break;
		case PresentType.Exp:
			SetImageFromResource(IconProperty, XpIconPath);
			break;
		case PresentType.VipPoint:
			SetImageFromResource(IconProperty, VipIconPath);
			break;
		case PresentType.Item:
			SetImage(IconProperty, CoreBase.Game.Dictionary.Items[_presentData.ItemId].IconURL);
			break;
		case PresentType.Unit:
			IsUnit = true;
			SetImage(IconProperty, DataHelper.GetUnitIcon(CoreBase.Game.Dictionary.Units[_presentData.UnitId]));
			break;
		case PresentType.Material:
			SetImage(IconProperty, CoreBase.Game.Dictionary.Materials[_presentData.MaterialId].Icon);
			// A class type of 0 shows no class background.
			if (_presentData.MaterialClassType != 0)
			{
				IsMaterial = true;
				SetImageFromResource(MaterialClassProperty, DataHelper.GetMaterialBackgroundPath(_presentData.MaterialClassType));
			}
			break;
		case PresentType.Jewel:
			ApplyStoneData(CoreBase.Game.Dictionary.Jewels[_presentData.JewelryType]);
			break;
		case PresentType.Rune:
			ApplyStoneData(CoreBase.Game.Dictionary.Runes[_presentData.RuneType]);
			break;
		case PresentType.Resource:
			switch (_presentData.Resource)
			{
			case ResourceType.Food:
				SetImageFromResource(IconProperty, "market/market_food");
				break;
			case ResourceType.Wood:
				SetImageFromResource(IconProperty, "market/market_wood");
				break;
			case ResourceType.Metal:
				SetImageFromResource(IconProperty, "market/market_metal");
				break;
			case ResourceType.Stone:
				SetImageFromResource(IconProperty, "market/market_stone");
				break;
			case ResourceType.Slive:
				SetImageFromResource(IconProperty, "market/market_silver");
				break;
			}
			break;
		case PresentType.RuneFragment:
			SetImage(IconProperty, CoreBase.Game.Dictionary.RuneFragments[_presentData.RuneFragmentType].Icon);
			break;
		}
		// A gold present of 500 shows "+" followed by 500 formatted with separators, while an item
		// present of 3 shows "x" followed by 3.
		Value = GetPrefix() + Helper.FormatNumberWithSeparator(_presentData.Value);
		PrizeTitle = GetPresentDescription(_presentData);
		ShowTileRound = GetShowTileRound();
	}

	/// <summary>
	/// Used for both jewels and runes, so IsJewel is true for either. The icon level and the tint
	/// of the MaterialClass sprite both come from the present's material class.
	/// </summary>
	protected void ApplyStoneData(DictionaryInfo.Stone stone)
	{
		IsJewel = true;
		SetImage(IconProperty, stone.GetIconByLevel(_presentData.MaterialClassType));
		UISprite uISprite = FindAndGetComponent<UISprite>("Tile/IconContainer/MaterialClass");
		if ((bool)uISprite)
		{
			Color value;
			// The class colour arrives as a hex string and is converted to a Color before tinting.
			NguiColorBinding.HexToColor(DataHelper.GetMaterialClassTypeColor(_presentData.MaterialClassType), out value);
			uISprite.color = value;
		}
		else
		{
			CoreBase.LogError("Tile/IconContainer/MaterialClass not found");
		}
	}

	/// <summary>
	/// Units are drawn without the round tile frame.
	/// </summary>
	protected virtual bool GetShowTileRound()
	{
		return _presentData.Type != PresentType.Unit;
	}

	/// <summary>
	/// Countable goods get an "x" multiplier prefix; currencies, resources and points get "+".
	/// </summary>
	protected virtual string GetPrefix()
	{
		switch (_presentData.Type)
		{
		case PresentType.Item:
		case PresentType.Unit:
		case PresentType.Material:
		case PresentType.Jewel:
		case PresentType.Rune:
		case PresentType.RuneFragment:
			return "x";
		default:
			return "+";
		}
	}

	/// <summary>
	/// Maps a material class to the colour markup from ColorsHelper. Unlisted classes get an empty
	/// string, so no colour tag is inserted.
	/// </summary>
	protected virtual string GetMaterialColor(MaterialClassType present, bool isHint)
	{
		switch (present)
		{
		case MaterialClassType.Legendary:
			return ColorsHelper.GetLegendaryColor();
		case MaterialClassType.Epic:
			return ColorsHelper.GetEpicColor();
		case MaterialClassType.Magic:
			return ColorsHelper.GetMagicColor();
		case MaterialClassType.Unusual:
			return ColorsHelper.GetUnusualColor();
		case MaterialClassType.Usual:
			return ColorsHelper.GetUsualColor();
		case MaterialClassType.Simple:
			return ColorsHelper.GetSimpleColor();
		default:
			return string.Empty;
		}
	}

	/// <summary>
	/// Called by ChestBlock during the staggered reveal. It marks the prize enabled and starts the
	/// fade and scale tweens prepared in CreateControls.
	/// </summary>
	public virtual void EnableEffect()
	{
		PrizeEnabled = true;
		if ((bool)_tweenAlpha)
		{
			_tweenAlpha.enabled = true;
		}
		if ((bool)_tweenScale)
		{
			_tweenScale.enabled = true;
		}
	}

	/// <summary>
	/// Builds the localized name of a present, used as the tile title and, with isHint true, as the
	/// hint text. Unknown resources give an empty string, and unhandled types fall back to the enum
	/// name.
	/// </summary>
	private string GetPresentDescription(Data.PresentData present, bool isHint = false)
	{
		switch (present.Type)
		{
		case PresentType.Exp:
			return Language.Common.Experience;
		case PresentType.Gold:
			return Language.Common.Gold;
		case PresentType.Item:
			return Language.Items.Name[present.ItemId];
		case PresentType.Resource:
			switch (present.Resource)
			{
			case ResourceType.Wood:
				return Language.Common.Wood;
			case ResourceType.Stone:
				return Language.Common.Stone;
			case ResourceType.Metal:
				return Language.Common.Metal;
			case ResourceType.Food:
				return Language.Common.Food;
			case ResourceType.Slive:
				return Language.Common.Silver;
			default:
				return string.Empty;
			}
		case PresentType.Unit:
		{
			// Falls back to the dictionary unit name when the helper returns null or empty.
			string unitName = DataHelper.GetUnitName(present.UnitId);
			if (string.IsNullOrEmpty(unitName))
			{
				unitName = CoreBase.Game.Dictionary.Units[present.UnitId].Name;
			}
			return unitName;
		}
		case PresentType.Material:
			// Produces the material name, the NGUI colour-end tag, then the class colour markup
			// followed by the localized class name in parentheses.
			return string.Format("{0}[-] {1}({2})", Language.Materials.Name[present.MaterialId], GetMaterialColor(present.MaterialClassType, isHint), Language.Forge_Dialog.Material_Types[(int)present.MaterialClassType]);
		case PresentType.VipPoint:
			return Language.Bank_Dialog.VipPoints;
		case PresentType.LoyaltyPoint:
			return Language.Common.PointsOfLoyalty;
		case PresentType.ValorPoint:
			return Language.Common.PointsOfValour;
		case PresentType.Jewel:
			return StonePresentName(CoreBase.Game.Dictionary.Jewels[present.JewelryType], present.MaterialClassType, isHint);
		case PresentType.Rune:
			return StonePresentName(CoreBase.Game.Dictionary.Runes[present.RuneType], present.MaterialClassType, isHint);
		case PresentType.RuneFragment:
			return CoreBase.Game.Dictionary.RuneFragments[present.RuneFragmentType].Name;
		default:
			return present.Type.ToString();
		}
	}

	private string StonePresentName(DictionaryInfo.Stone stone, MaterialClassType classType, bool isHint)
	{
		// Starts with the stone name and its coloured class name in parentheses. It then adds one
		// line per boost of that class: the localized bonus name followed by its value in
		// "(+...)". The last formatting argument is false only for NextLevelPrice boosts.
		StringBuilder stringBuilder = new StringBuilder(stone.Name);
		stringBuilder.AppendFormat("{0}({1})[-]", GetMaterialColor(classType, isHint), StoneProvider.GetProviderByStone(stone).TextProvider.ClassName(classType));
		foreach (StoneBoost boost in stone.Boosts[classType])
		{
			stringBuilder.AppendFormat("\n{0} (+{1})", Language.Forge_Dialog.BonusesOfMaterialsForCraft[(int)boost.Type], Helper.FormatNumberWithSeparator(boost.Value, ",", boost.Type != CharacterType.NextLevelPrice));
		}
		return stringBuilder.ToString();
	}

	private void ItemClickHandler()
	{
		// Does nothing when the game core is gone. Otherwise it wraps the description in an NGUI
		// colour tag and passes it to the hint under the "text" key.
		if (!(CoreBase.Game == null))
		{
			PanelData panelData = new PanelData();
			panelData.Set("text", "[FFE49C]" + GetPresentDescription(_presentData, true) + "[-]");
			_hint.SetData(panelData);
		}
	}
}
