/*
 * Fills an armor description view, reusing the blacksmith's armor description prefab, from the
 * panel's ArmorData. It shows the armor's minimum hero level, the number of jewel stone slots for
 * its material class, localized quality names, quality flag sprites, the icon, a class background
 * image and an image effect path. CreateControls only runs UpdateControls, which looks up the
 * armor by id and the stone amounts by class type in the game dictionary. The switch helpers map a
 * material class or protection type to display values.
 */
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class HeroSetArmorDescriptionBlock : DynamicControl
{
	private readonly EZData.Property<string> _privateHeroLevelProperty;

	private readonly EZData.Property<string> _privateStoneCountProperty;

	private readonly EZData.Property<Texture2D> _privateItemImageProperty;

	private readonly EZData.Property<string> _privateItemImageEffectProperty;

	private readonly EZData.Property<Texture2D> _privateItemClassProperty;

	private readonly EZData.Property<string> _privateItemBackgroundClassProperty;

	private readonly EZData.Property<string> _privateJewelBackgroundClassProperty;

	private readonly EZData.Property<string> _privateItemQualityProperty;

	private readonly EZData.Property<string> _privateJewelQualityProperty;

	private readonly EZData.Property<bool> _privateSuitableHeroLevelProperty;

	public EZData.Property<string> HeroLevelProperty
	{
		get
		{
			return _privateHeroLevelProperty;
		}
	}

	public string HeroLevel
	{
		get
		{
			return HeroLevelProperty.GetValue();
		}
		set
		{
			HeroLevelProperty.SetValue(value);
		}
	}

	public EZData.Property<string> StoneCountProperty
	{
		get
		{
			return _privateStoneCountProperty;
		}
	}

	public string StoneCount
	{
		get
		{
			return StoneCountProperty.GetValue();
		}
		set
		{
			StoneCountProperty.SetValue(value);
		}
	}

	public EZData.Property<Texture2D> ItemImageProperty
	{
		get
		{
			return _privateItemImageProperty;
		}
	}

	public Texture2D ItemImage
	{
		get
		{
			return ItemImageProperty.GetValue();
		}
		set
		{
			ItemImageProperty.SetValue(value);
		}
	}

	public EZData.Property<string> ItemImageEffectProperty
	{
		get
		{
			return _privateItemImageEffectProperty;
		}
	}

	public string ItemImageEffect
	{
		get
		{
			return ItemImageEffectProperty.GetValue();
		}
		set
		{
			ItemImageEffectProperty.SetValue(value);
		}
	}

	public EZData.Property<Texture2D> ItemClassProperty
	{
		get
		{
			return _privateItemClassProperty;
		}
	}

	public Texture2D ItemClass
	{
		get
		{
			return ItemClassProperty.GetValue();
		}
		set
		{
			ItemClassProperty.SetValue(value);
		}
	}

	public EZData.Property<string> ItemBackgroundClassProperty
	{
		get
		{
			return _privateItemBackgroundClassProperty;
		}
	}

	public string ItemBackgroundClass
	{
		get
		{
			return ItemBackgroundClassProperty.GetValue();
		}
		set
		{
			ItemBackgroundClassProperty.SetValue(value);
		}
	}

	public EZData.Property<string> JewelBackgroundClassProperty
	{
		get
		{
			return _privateJewelBackgroundClassProperty;
		}
	}

	public string JewelBackgroundClass
	{
		get
		{
			return JewelBackgroundClassProperty.GetValue();
		}
		set
		{
			JewelBackgroundClassProperty.SetValue(value);
		}
	}

	public EZData.Property<string> ItemQualityProperty
	{
		get
		{
			return _privateItemQualityProperty;
		}
	}

	public string ItemQuality
	{
		get
		{
			return ItemQualityProperty.GetValue();
		}
		set
		{
			ItemQualityProperty.SetValue(value);
		}
	}

	public EZData.Property<string> JewelQualityProperty
	{
		get
		{
			return _privateJewelQualityProperty;
		}
	}

	public string JewelQuality
	{
		get
		{
			return JewelQualityProperty.GetValue();
		}
		set
		{
			JewelQualityProperty.SetValue(value);
		}
	}

	public EZData.Property<bool> SuitableHeroLevelProperty
	{
		get
		{
			return _privateSuitableHeroLevelProperty;
		}
	}

	public bool SuitableHeroLevel
	{
		get
		{
			return SuitableHeroLevelProperty.GetValue();
		}
		set
		{
			SuitableHeroLevelProperty.SetValue(value);
		}
	}

	/// <summary>
	/// Returns the UserHeroDataProvider singleton.
	/// </summary>
	public HumanDataProvider HumanProvider
	{
		get
		{
			return UserHeroDataProvider.Instance;
		}
	}

	public HeroSetArmorDescriptionBlock()
		: base("BuildingsPanel/Blacksmith/ArmorDescription")
	{
		EZData.Property<string> property = new EZData.Property<string>();
		EZData.Property<string> property2 = new EZData.Property<string>();
		EZData.Property<Texture2D> property3 = new EZData.Property<Texture2D>();
		EZData.Property<string> property4 = new EZData.Property<string>();
		EZData.Property<Texture2D> property5 = new EZData.Property<Texture2D>();
		EZData.Property<string> property6 = new EZData.Property<string>();
		EZData.Property<string> property7 = new EZData.Property<string>();
		EZData.Property<string> property8 = new EZData.Property<string>();
		EZData.Property<string> property9 = new EZData.Property<string>();
		EZData.Property<bool> property10 = new EZData.Property<bool>();
		_privateHeroLevelProperty = property;
		_privateStoneCountProperty = property2;
		_privateItemImageProperty = property3;
		_privateItemImageEffectProperty = property4;
		_privateItemClassProperty = property5;
		_privateItemBackgroundClassProperty = property6;
		_privateJewelBackgroundClassProperty = property7;
		_privateItemQualityProperty = property8;
		_privateJewelQualityProperty = property9;
		_privateSuitableHeroLevelProperty = property10;
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		UpdateControls();
	}

	protected override void UpdateControls()
	{
		// The armor id from the panel data selects the dictionary entry that supplies the minimum
		// level and the icon URL.
		DictionaryInfo.Armor armor = CoreBase.Game.Dictionary.Armors[Data.ArmorData.Id];
		HeroLevel = armor.MinHeroLevel.ToString();
		// The stone slot count depends on the armor's material class, not on the individual armor.
		StoneCount = CoreBase.Game.Dictionary.StoneAmounts[Data.ArmorData.ClassType].StoneSlotCount.ToString();
		// Both localized arrays are indexed by the numeric enum value, so their order must match
		// MaterialClassType.
		ItemQuality = (string)Language.Forge_Dialog.Material_Types[(int)Data.ArmorData.ClassType];
		JewelQuality = (string)Language.Jewellery_Dialog.StoneClassType[(int)Data.ArmorData.ClassType];
		ItemBackgroundClass = QualitySpriteName(Data.ArmorData.ClassType);
		// Item and jewel backgrounds use the same flag sprite, since both come from the same class
		// type.
		JewelBackgroundClass = QualitySpriteName(Data.ArmorData.ClassType);
		// Always true here; no comparison with the hero's level is made.
		SuitableHeroLevel = true;
		SetImage(ItemImageProperty, armor.IconURL);
		// A class type whose numeric value is 3 loads
		// "materialClassBackground/material_background3" from resources.
		SetImageFromResource(ItemClassProperty, "materialClassBackground/material_background" + (int)Data.ArmorData.ClassType);
		ItemImageEffect = DataHelper.GetArmorImageEffectPath(Data.ArmorData);
	}

	/// <summary>
	/// Maps each material class to an opening NGUI color tag. Any other class gets the same tag as
	/// Usual.
	/// </summary>
	private string QualityColorCode(MaterialClassType classType)
	{
		switch (classType)
		{
		case MaterialClassType.Simple:
			return "[7d7d7d]";
		case MaterialClassType.Usual:
			return "[ffffff]";
		case MaterialClassType.Unusual:
			return "[46870d]";
		case MaterialClassType.Magic:
			return "[1860aa]";
		case MaterialClassType.Epic:
			return "[84268f]";
		case MaterialClassType.Legendary:
			return "[efba00]";
		default:
			return "[ffffff]";
		}
	}

	/// <summary>
	/// Maps each material class to a flag sprite name. Any other class gets an empty name.
	/// </summary>
	private string QualitySpriteName(MaterialClassType classType)
	{
		switch (classType)
		{
		case MaterialClassType.Simple:
			return "flag_gray";
		case MaterialClassType.Usual:
			return "flag_white";
		case MaterialClassType.Unusual:
			return "flag_green";
		case MaterialClassType.Magic:
			return "flag_blue";
		case MaterialClassType.Epic:
			return "flag_violet";
		case MaterialClassType.Legendary:
			return "flag_orange";
		default:
			return string.Empty;
		}
	}

	/// <summary>
	/// Maps a protection slot to its localized label; Hands maps to the Weapon text. Any other type
	/// gives an empty string.
	/// </summary>
	private string ProtectionTypeName(ProtectionType pType)
	{
		switch (pType)
		{
		case ProtectionType.Chest:
			return Language.ArmorsMoreDetailed_Dialog.Armor;
		case ProtectionType.Feet:
			return Language.ArmorsMoreDetailed_Dialog.Boots;
		case ProtectionType.Head:
			return Language.ArmorsMoreDetailed_Dialog.Helmet;
		case ProtectionType.Hands:
			return Language.ArmorsMoreDetailed_Dialog.Weapon;
		case ProtectionType.Amulet:
			return Language.ArmorsMoreDetailed_Dialog.Amulet;
		default:
			return string.Empty;
		}
	}
}
