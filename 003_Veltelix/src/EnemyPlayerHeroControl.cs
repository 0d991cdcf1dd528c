using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Shows details about a hero, which is worn by an enemy player.
/// </summary>
class EnemyPlayerHeroControl : DynamicControl
{
	public Data.UserStatistic UserStatistic;

	public EnemyPlayerHeroControl(Data.UserStatistic userStatistic)
		: base("EnemyPlayerPanel/HeroTabController")
	{
		// Keep player statistics in controller
		UserStatistic = userStatistic;

		// Get hero
		var hero = UserStatistic.Hero;

		// Setup stuff
		Level = userStatistic.Hero.Level;
		Name = GetHeroName(userStatistic);

		// Calculate hero exp
		var maxLevel = CoreBase.Game.Dictionary.HeroLevels.ContainsKey(hero.Level + 1);
		if(!maxLevel)
		{
			// At the top level the slider is full and both texts show the maximum label.
			// CurrentExpText, ExpMaxText and Slash are not set here and keep their default values.
			ExpSliderValue = 1;
			ExpText = Language.Common.Maximum;
			MaximumLevelText = Language.Common.Maximum;
		}
		else
		{
			// The experience target shown is the one stored for the level after the hero's current
			// level.
			var heroLevel = CoreBase.Game.Dictionary.HeroLevels[hero.Level + 1];
			// Both values are cast to float so the division keeps its fraction; an integer
			// division would show 0 until the level is reached. Example: 1500 of 3000 experience
			// gives a slider value of 0.5.
			ExpSliderValue = (float)hero.Xp / heroLevel.Xp;
			ExpText = string.Format("{0}/{1}", Helper.FormatNumberWithSeparator(hero.Xp), Helper.FormatNumberWithSeparator(heroLevel.Xp));
			CurrentExpText = Helper.FormatNumberWithSeparator(hero.Xp);
			ExpMaxText = Helper.FormatNumberWithSeparator(heroLevel.Xp);
			Slash = "/";
			// Cleared so that the maximum label is only shown at the top level.
			MaximumLevelText = string.Empty;
		}
		
		// These virtual calls run inside the base constructor. A subclass override therefore runs
		// before the subclass constructor body and must not rely on fields that body sets.
		LoadHeroModel(hero);
		// The level, name, experience and hero model are set before this call, so they are filled
		// in even when LoadItems returns early for hidden equipment.
		LoadItems();

		// Skin index 0 is used here and in LoadHeroModel, so the season icon matches the model
		// shown.
		var heroSkin = DataHelper.GetHeroSkin(hero, 0);
		SkinSeasonVisible = heroSkin.SkinType == Braredex.Vikings.Server.API.HeroSkinType.Season;
		// The season icon is only loaded for season skins. For other skins the icon property is
		// left unset.
		if(SkinSeasonVisible)
		{
			SetImage(SeasonSkinIconProperty, heroSkin.Preview);
		}
	}

	#region Properties

	/// <summary>
	/// The picture of the hero.
	/// </summary>
	public EZData.Property<Sprite> HeroModelProperty { get { return _privateHeroModelProperty; } }
	private readonly EZData.Property<Sprite> _privateHeroModelProperty = new EZData.Property<Sprite>();

	/// <summary>
	/// The picture of the hero.
	/// </summary>
	public Sprite HeroModel
	{
		get { return HeroModelProperty.GetValue(); }
		set { HeroModelProperty.SetValue(value); }
	}

	/// <summary>
	/// Holds the heroes level.
	/// </summary>
	public EZData.Property<int> LevelProperty { get { return _privateLevelProperty; } }
	private readonly EZData.Property<int> _privateLevelProperty = new EZData.Property<int>();

	/// <summary>
	/// Holds the heroes level.
	/// </summary>
	public int Level
	{
		get { return LevelProperty.GetValue(); }
		set { LevelProperty.SetValue(value); }
	}

	/// <summary>
	/// Holds the heroes name.
	/// </summary>
	public EZData.Property<string> NameProperty { get { return _privateNameProperty; } }
	private readonly EZData.Property<string> _privateNameProperty = new EZData.Property<string>();

	/// <summary>
	/// Holds the heroes name.
	/// </summary>
	public string Name
	{
		get { return NameProperty.GetValue(); }
		set { NameProperty.SetValue(value); }
	}

	/// <summary>
	/// The exp slider value.
	/// </summary>
	public EZData.Property<float> ExpSliderValueProperty { get { return _privateExpSliderValueProperty; } }
	private readonly EZData.Property<float> _privateExpSliderValueProperty = new EZData.Property<float>();

	/// <summary>
	/// The exp slider value.
	/// </summary>
	public float ExpSliderValue
	{
		get { return ExpSliderValueProperty.GetValue(); }
		set { ExpSliderValueProperty.SetValue(value); }
	}

	/// <summary>
	/// The exp text.
	/// </summary>
	public EZData.Property<string> ExpTextProperty { get { return _privateExpTextProperty; } }
	private readonly EZData.Property<string> _privateExpTextProperty = new EZData.Property<string>();

	/// <summary>
	/// The exp text.
	/// </summary>
	public string ExpText
	{
		get { return ExpTextProperty.GetValue(); }
		set { ExpTextProperty.SetValue(value); }
	}

	/// <summary>
	/// The current exp text.
	/// </summary>
	public EZData.Property<string> CurrentExpTextProperty { get { return _privateCurrentExpTextProperty; } }
	private readonly EZData.Property<string> _privateCurrentExpTextProperty = new EZData.Property<string>();

	/// <summary>
	/// The current exp text.
	/// </summary>
	public string CurrentExpText
	{
		get { return CurrentExpTextProperty.GetValue(); }
		set { CurrentExpTextProperty.SetValue(value); }
	}

	/// <summary>
	/// The exp needed for the next level as text.
	/// </summary>
	public EZData.Property<string> ExpMaxTextProperty { get { return _privateExpMaxTextProperty; } }
	private readonly EZData.Property<string> _privateExpMaxTextProperty = new EZData.Property<string>();

	/// <summary>
	/// The exp needed for the next level as text.
	/// </summary>
	public string ExpMaxText
	{
		get { return ExpMaxTextProperty.GetValue(); }
		set { ExpMaxTextProperty.SetValue(value); }
	}

	/// <summary>
	/// The maximum level text.
	/// </summary>
	public EZData.Property<string> MaximumLevelTextProperty { get { return _privateMaximumLevelTextProperty; } }
	private readonly EZData.Property<string> _privateMaximumLevelTextProperty = new EZData.Property<string>();

	/// <summary>
	/// The maximum level text.
	/// </summary>
	public string MaximumLevelText
	{
		get { return MaximumLevelTextProperty.GetValue(); }
		set { MaximumLevelTextProperty.SetValue(value); }
	}

	/// <summary>
	/// The slash between current and needed exp.
	/// </summary>
	public EZData.Property<string> SlashProperty { get { return _privateSlashProperty; } }
	private readonly EZData.Property<string> _privateSlashProperty = new EZData.Property<string>();

	/// <summary>
	/// The slash between current and needed exp.
	/// </summary>
	public string Slash
	{
		get { return SlashProperty.GetValue(); }
		set { SlashProperty.SetValue(value); }
	}
	
	/// <summary>
	/// The image of the worn head item.
	/// </summary>
	public EZData.Property<Texture2D> WearedHeadImageProperty { get { return _privateWearedHeadImageProperty; } }
	private readonly EZData.Property<Texture2D> _privateWearedHeadImageProperty = new EZData.Property<Texture2D>();

	/// <summary>
	/// The image of the worn head item.
	/// </summary>
	public Texture2D WearedHeadImage
	{
		get { return WearedHeadImageProperty.GetValue(); }
		set { WearedHeadImageProperty.SetValue(value); }
	}

	/// <summary>
	/// Path to the effect image of worn head item optionally.
	/// </summary>
	public EZData.Property<string> HeadImageEffectProperty { get { return _privateHeadImageEffectProperty; } }
	private readonly EZData.Property<string> _privateHeadImageEffectProperty = new EZData.Property<string>();

	/// <summary>
	/// Path to the effect image of worn head item optionally.
	/// </summary>
	public string HeadImageEffect
	{
		get { return HeadImageEffectProperty.GetValue(); }
		set { HeadImageEffectProperty.SetValue(value); }
	}

	public EZData.Property<bool> HideArmorProperty { get { return _privateHideArmorProperty; } }
	private readonly EZData.Property<bool> _privateHideArmorProperty = new EZData.Property<bool>();

	public bool HideArmor
	{
		get { return HideArmorProperty.GetValue(); }
		set { HideArmorProperty.SetValue(value); }
	}

	/// <summary>
	/// Whether or not the head item back is visible.
	/// </summary>
	public EZData.Property<bool> WearedHeadBackVisibleProperty { get { return _privateWearedHeadBackVisibleProperty; } }
	private readonly EZData.Property<bool> _privateWearedHeadBackVisibleProperty = new EZData.Property<bool>();

	/// <summary>
	/// Whether or not the head item back is visible.
	/// </summary>
	public bool WearedHeadBackVisible
	{
		get { return WearedHeadBackVisibleProperty.GetValue(); }
		set { WearedHeadBackVisibleProperty.SetValue(value); }
	}

	/// <summary>
	/// The image of the worn head item type.
	/// </summary>
	public EZData.Property<Texture2D> WearedHeadClassTypeProperty { get { return _privateWearedHeadClassTypeProperty; } }
	private readonly EZData.Property<Texture2D> _privateWearedHeadClassTypeProperty = new EZData.Property<Texture2D>();

	/// <summary>
	/// The image of the worn head item type.
	/// </summary>
	public Texture2D WearedHeadClassType
	{
		get { return WearedHeadClassTypeProperty.GetValue(); }
		set { WearedHeadClassTypeProperty.SetValue(value); }
	}

	/// <summary>
	/// The image of the worn body item.
	/// </summary>
	public EZData.Property<Texture2D> WearedArmorImageProperty { get { return _privateWearedArmorImageProperty; } }
	private readonly EZData.Property<Texture2D> _privateWearedArmorImageProperty = new EZData.Property<Texture2D>();

	/// <summary>
	/// The image of the worn body item.
	/// </summary>
	public Texture2D WearedArmorImage
	{
		get { return WearedArmorImageProperty.GetValue(); }
		set { WearedArmorImageProperty.SetValue(value); }
	}

	/// <summary>
	/// Path to the effect image of worn body item optionally.
	/// </summary>
	public EZData.Property<string> ArmorImageEffectProperty { get { return _privateArmorImageEffectProperty; } }
	private readonly EZData.Property<string> _privateArmorImageEffectProperty = new EZData.Property<string>();
	
	/// <summary>
	/// Path to the effect image of worn body item optionally.
	/// </summary>
	public string ArmorImageEffect
	{
		get { return ArmorImageEffectProperty.GetValue(); }
		set { ArmorImageEffectProperty.SetValue(value); }
	}

	/// <summary>
	/// Whether or not the worn body items back is visible.
	/// </summary>
	public EZData.Property<bool> WearedArmorBackVisibleProperty { get { return _privateWearedArmorBackVisibleProperty; } }
	private readonly EZData.Property<bool> _privateWearedArmorBackVisibleProperty = new EZData.Property<bool>();

	/// <summary>
	/// Whether or not the worn body items back is visible.
	/// </summary>
	public bool WearedArmorBackVisible
	{
		get { return WearedArmorBackVisibleProperty.GetValue(); }
		set { WearedArmorBackVisibleProperty.SetValue(value); }
	}
	
	/// <summary>
	/// The image of the worn body item type.
	/// </summary>
	public EZData.Property<Texture2D> WearedArmorClassTypeProperty { get { return _privateWearedArmorClassTypeProperty; } }
	private readonly EZData.Property<Texture2D> _privateWearedArmorClassTypeProperty = new EZData.Property<Texture2D>();

	/// <summary>
	/// The image of the worn body item type.
	/// </summary>
	public Texture2D WearedArmorClassType
	{
		get { return WearedArmorClassTypeProperty.GetValue(); }
		set { WearedArmorClassTypeProperty.SetValue(value); }
	}
	
	/// <summary>
	/// The image of the worn boots item.
	/// </summary>
	public EZData.Property<Texture2D> WearedBootsImageProperty { get { return _privateWearedBootsImageProperty; } }
	private readonly EZData.Property<Texture2D> _privateWearedBootsImageProperty = new EZData.Property<Texture2D>();

	/// <summary>
	/// The image of the worn boots item.
	/// </summary>
	public Texture2D WearedBootsImage
	{
		get { return WearedBootsImageProperty.GetValue(); }
		set { WearedBootsImageProperty.SetValue(value); }
	}

	/// <summary>
	/// Path to the effect image of worn boots optionally.
	/// </summary>
	public EZData.Property<string> BootsImageEffectProperty { get { return _privateBootsImageEffectProperty; } }
	private readonly EZData.Property<string> _privateBootsImageEffectProperty = new EZData.Property<string>();
	
	/// <summary>
	/// Path to the effect image of worn boots optionally.
	/// </summary>
	public string BootsImageEffect
	{
		get { return BootsImageEffectProperty.GetValue(); }
		set { BootsImageEffectProperty.SetValue(value); }
	}

	/// <summary>
	/// Whether or not the worn boots back is visible.
	/// </summary>
	public EZData.Property<bool> WearedBootsBackVisibleProperty { get { return _privateWearedBootsBackVisibleProperty; } }
	private readonly EZData.Property<bool> _privateWearedBootsBackVisibleProperty = new EZData.Property<bool>();

	/// <summary>
	/// Whether or not the worn boots back is visible.
	/// </summary>
	public bool WearedBootsBackVisible
	{
		get { return WearedBootsBackVisibleProperty.GetValue(); }
		set { WearedBootsBackVisibleProperty.SetValue(value); }
	}
	
	/// <summary>
	/// The image of the worn boot item type.
	/// </summary>
	public EZData.Property<Texture2D> WearedBootsClassTypeProperty { get { return _privateWearedBottsClassTypeProperty; } }
	private readonly EZData.Property<Texture2D> _privateWearedBottsClassTypeProperty = new EZData.Property<Texture2D>();

	/// <summary>
	/// The image of the worn boots item type.
	/// </summary>
	public Texture2D WearedBootsClassType
	{
		get { return WearedBootsClassTypeProperty.GetValue(); }
		set { WearedBootsClassTypeProperty.SetValue(value); }
	}
	
	/// <summary>
	/// The image of the worn weapon item.
	/// </summary>
	public EZData.Property<Texture2D> WearedWeaponImageProperty { get { return _privateWearedWeaponImageProperty; } }
	private readonly EZData.Property<Texture2D> _privateWearedWeaponImageProperty = new EZData.Property<Texture2D>();

	/// <summary>
	/// The image of the worn weapon item.
	/// </summary>
	public Texture2D WearedWeaponImage
	{
		get { return WearedWeaponImageProperty.GetValue(); }
		set { WearedWeaponImageProperty.SetValue(value); }
	}

	/// <summary>
	/// Path to the effect image of weapon.
	/// </summary>
	public EZData.Property<string> WeaponImageEffectProperty { get { return _privateWeaponImageEffectProperty; } }
	private readonly EZData.Property<string> _privateWeaponImageEffectProperty = new EZData.Property<string>();

	/// <summary>
	/// Path to the effect image of weapon.
	/// </summary>
	public string WeaponImageEffect
	{
		get { return WeaponImageEffectProperty.GetValue(); }
		set { WeaponImageEffectProperty.SetValue(value); }
	}

	/// <summary>
	/// Whether or not the weapon item back is visible.
	/// </summary>
	public EZData.Property<bool> WearedWeaponBackVisibleProperty { get { return _privateWearedWeaponBackVisibleProperty; } }
	private readonly EZData.Property<bool> _privateWearedWeaponBackVisibleProperty = new EZData.Property<bool>();

	/// <summary>
	/// Whether or not the weapon item back is visible.
	/// </summary>
	public bool WearedWeaponBackVisible
	{
		get { return WearedWeaponBackVisibleProperty.GetValue(); }
		set { WearedWeaponBackVisibleProperty.SetValue(value); }
	}
	
	/// <summary>
	/// The image of the worn weapon item type.
	/// </summary>
	public EZData.Property<Texture2D> WearedWeaponClassTypeProperty { get { return _privateWearedWeaponClassTypeProperty; } }
	private readonly EZData.Property<Texture2D> _privateWearedWeaponClassTypeProperty = new EZData.Property<Texture2D>();

	/// <summary>
	/// The image of the worn weapon item type.
	/// </summary>
	public Texture2D WearedWeaponClassType
	{
		get { return WearedWeaponClassTypeProperty.GetValue(); }
		set { WearedWeaponClassTypeProperty.SetValue(value); }
	}
	
	/// <summary>
	/// The image of the worn accessories left item.
	/// </summary>
	public EZData.Property<Texture2D> WearedAccessoriesLeftImageProperty { get { return _privateWearedAccessoriesLeftImageProperty; } }
	private readonly EZData.Property<Texture2D> _privateWearedAccessoriesLeftImageProperty = new EZData.Property<Texture2D>();

	/// <summary>
	/// The image of the worn accessories left item.
	/// </summary>
	public Texture2D WearedAccessoriesLeftImage
	{
		get { return WearedAccessoriesLeftImageProperty.GetValue(); }
		set { WearedAccessoriesLeftImageProperty.SetValue(value); }
	}
	
	/// <summary>
	/// Path to the effect image of worn accessories left optionally.
	/// </summary>
	public EZData.Property<string> AccessoriesLeftImageEffectProperty { get { return _privateAccessoriesLeftImageEffectProperty; } }
	private readonly EZData.Property<string> _privateAccessoriesLeftImageEffectProperty = new EZData.Property<string>();
	
	/// <summary>
	/// Path to the effect image of worn accessories left optionally.
	/// </summary>
	public string AccessoriesLeftImageEffect
	{
		get { return AccessoriesLeftImageEffectProperty.GetValue(); }
		set { AccessoriesLeftImageEffectProperty.SetValue(value); }
	}

	/// <summary>
	/// Whether or not the worn accessories left back is visible.
	/// </summary>
	public EZData.Property<bool> WearedAccessoriesLeftBackVisibleProperty { get { return _privateWearedAccessoriesLeftBackVisibleProperty; } }
	private readonly EZData.Property<bool> _privateWearedAccessoriesLeftBackVisibleProperty = new EZData.Property<bool>();

	/// <summary>
	/// Whether or not the worn accessories left back is visible.
	/// </summary>
	public bool WearedAccessoriesLeftBackVisible
	{
		get { return WearedAccessoriesLeftBackVisibleProperty.GetValue(); }
		set { WearedAccessoriesLeftBackVisibleProperty.SetValue(value); }
	}
	
	/// <summary>
	/// The image of the worn accessories left item type.
	/// </summary>
	public EZData.Property<Texture2D> WearedAccessoriesLeftClassTypeProperty { get { return _privateWearedAccessoriesLeftClassTypeProperty; } }
	private readonly EZData.Property<Texture2D> _privateWearedAccessoriesLeftClassTypeProperty = new EZData.Property<Texture2D>();

	/// <summary>
	/// The image of the worn accessories left item type.
	/// </summary>
	public Texture2D WearedAccessoriesLeftClassType
	{
		get { return WearedAccessoriesLeftClassTypeProperty.GetValue(); }
		set { WearedAccessoriesLeftClassTypeProperty.SetValue(value); }
	}
	
	/// <summary>
	/// The image of the worn accessories right item.
	/// </summary>
	public EZData.Property<Texture2D> WearedAccessoriesRightImageProperty { get { return _privateWearedAccessoriesRightImageProperty; } }
	private readonly EZData.Property<Texture2D> _privateWearedAccessoriesRightImageProperty = new EZData.Property<Texture2D>();

	/// <summary>
	/// The image of the worn accessories right item.
	/// </summary>
	public Texture2D WearedAccessoriesRightImage
	{
		get { return WearedAccessoriesRightImageProperty.GetValue(); }
		set { WearedAccessoriesRightImageProperty.SetValue(value); }
	}
	
	/// <summary>
	/// Path to the effect image of worn accessories right optionally.
	/// </summary>
	public EZData.Property<string> AccessoriesRightImageEffectProperty { get { return _privateAccessoriesRightImageEffectProperty; } }
	private readonly EZData.Property<string> _privateAccessoriesRightImageEffectProperty = new EZData.Property<string>();
	
	/// <summary>
	/// Path to the effect image of worn accessories right optionally.
	/// </summary>
	public string AccessoriesRightImageEffect
	{
		get { return AccessoriesRightImageEffectProperty.GetValue(); }
		set { AccessoriesRightImageEffectProperty.SetValue(value); }
	}

	/// <summary>
	/// Whether or not the worn accessories right back is visible.
	/// </summary>
	public EZData.Property<bool> WearedAccessoriesRightBackVisibleProperty { get { return _privateWearedAccessoriesRightBackVisibleProperty; } }
	private readonly EZData.Property<bool> _privateWearedAccessoriesRightBackVisibleProperty = new EZData.Property<bool>();

	/// <summary>
	/// Whether or not the worn accessories right back is visible.
	/// </summary>
	public bool WearedAccessoriesRightBackVisible
	{
		get { return WearedAccessoriesRightBackVisibleProperty.GetValue(); }
		set { WearedAccessoriesRightBackVisibleProperty.SetValue(value); }
	}
	
	/// <summary>
	/// The image of the worn accessories right item type.
	/// </summary>
	public EZData.Property<Texture2D> WearedAccessoriesRightClassTypeProperty { get { return _privateWearedAccessoriesRightClassTypeProperty; } }
	private readonly EZData.Property<Texture2D> _privateWearedAccessoriesRightClassTypeProperty = new EZData.Property<Texture2D>();

	/// <summary>
	/// The image of the worn accessories right item type.
	/// </summary>
	public Texture2D WearedAccessoriesRightClassType
	{
		get { return WearedAccessoriesRightClassTypeProperty.GetValue(); }
		set { WearedAccessoriesRightClassTypeProperty.SetValue(value); }
	}
	
	/// <summary>
	/// The image of the season skin icon.
	/// </summary>
	public EZData.Property<Texture2D> SeasonSkinIconProperty { get { return _privateSeasonSkinIconProperty; } }
	private readonly EZData.Property<Texture2D> _privateSeasonSkinIconProperty = new EZData.Property<Texture2D>();

	/// <summary>
	/// The image of the season skin icon.
	/// </summary>
	public Texture2D SeasonSkinIcon
	{
		get { return SeasonSkinIconProperty.GetValue(); }
		set { SeasonSkinIconProperty.SetValue(value); }
	}
	
	/// <summary>
	/// Whether or not the season skin image on the left bottom is visible.
	/// </summary>
	public EZData.Property<bool> SkinSeasonVisibleProperty { get { return _privateSkinSeasonVisibleProperty; } }
	private readonly EZData.Property<bool> _privateSkinSeasonVisibleProperty = new EZData.Property<bool>();

	/// <summary>
	/// Whether or not the season skin image on the left bottom is visible.
	/// </summary>
	public bool SkinSeasonVisible
	{
		get { return SkinSeasonVisibleProperty.GetValue(); }
		set { SkinSeasonVisibleProperty.SetValue(value); }
	}
	#endregion

	#region Event Handler

	/// <summary>
	/// Returns the heroes name by userStatistics.
	/// This method should be overwritten by subclasses.
	/// </summary>
	/// <returns></returns>
	protected virtual string GetHeroName(Data.UserStatistic userStatistic)
	{
		// Default name comes from the hero data. Subclasses may override this to supply another
		// name.
		return userStatistic.Hero.Name;
	}
	
	/// <summary>
	/// Loads the hero model.
	/// </summary>
	protected virtual void LoadHeroModel(Data.HeroData hero)
	{
		// Always uses skin index 0 of the hero.
		SetImage(HeroModelProperty, DataHelper.GetHeroSkinModel(hero, 0));
	}

	/// <summary>
	/// Loads the items the user statistic owns.
	/// </summary>
	protected virtual void LoadItems()
	{
		// Is Hero is cloack
		if (UserStatistic.Hero.HideArmor)
		{
			// When equipment is hidden, every slot background is turned off and nothing else is
			// loaded. No item images, class backgrounds or effect paths are set in this case.
			HideArmor = true;
			WearedArmorBackVisible = false;
			WearedBootsBackVisible = false;
			WearedHeadBackVisible = false;
			WearedWeaponBackVisible = false;
			WearedAccessoriesLeftBackVisible = false;
			WearedAccessoriesRightBackVisible = false;
			// Returning here also leaves HideArmor true, and every slot click handler checks that
			// flag first.
			return;
		}

		// Load Armor
		var armor = GetWearedArmor(2);
		if (armor != null)
		{
			WearedArmorBackVisible = false;
			// The item id must have an entry in the game armor dictionary, or this lookup fails.
			SetImage(WearedArmorImageProperty, CoreBase.Game.Dictionary.Armors[armor.Id].IconURL);
			// The class background resource name ends in the numeric value of the class type.
			// Example: class type 2 gives "materialClassBackground/material_background2".
			SetImageFromResource(WearedArmorClassTypeProperty, "materialClassBackground/material_background" + (int) armor.ClassType);
		}
		else
		{
			// An empty slot shows only its background.
			WearedArmorBackVisible = true;
		}
		// The effect path is assigned even when the slot is empty, so null is passed in that case.
		ArmorImageEffect = DataHelper.GetArmorImageEffectPath(armor);
		
		// Load Boots
		armor = GetWearedArmor(3);
		if (armor != null)
		{
			WearedBootsBackVisible = false;
			SetImage(WearedBootsImageProperty, CoreBase.Game.Dictionary.Armors[armor.Id].IconURL);
			SetImageFromResource(WearedBootsClassTypeProperty, "materialClassBackground/material_background" + (int)armor.ClassType);
		}
		else
		{
			WearedBootsBackVisible = true;
		}
		BootsImageEffect = DataHelper.GetArmorImageEffectPath(armor);
		
		// Load Head
		armor = GetWearedArmor(1);
		if (armor != null)
		{
			WearedHeadBackVisible = false;
			SetImage(WearedHeadImageProperty, CoreBase.Game.Dictionary.Armors[armor.Id].IconURL);
			SetImageFromResource(WearedHeadClassTypeProperty, "materialClassBackground/material_background" + (int)armor.ClassType);
		}
		else
		{
			WearedHeadBackVisible = true;
		}
		HeadImageEffect = DataHelper.GetArmorImageEffectPath(armor);

		// Load Weapon
		armor = GetWearedArmor(4);
		if (armor != null)
		{
			WearedWeaponBackVisible = false;
			SetImage(WearedWeaponImageProperty, CoreBase.Game.Dictionary.Armors[armor.Id].IconURL);
			SetImageFromResource(WearedWeaponClassTypeProperty, "materialClassBackground/material_background" + (int)armor.ClassType);
		}
		else
		{
			WearedWeaponBackVisible = true;
		}
		WeaponImageEffect = DataHelper.GetArmorImageEffectPath(armor);
		
		// Load Accessories Left
		armor = GetWearedArmor(5);
		if (armor != null)
		{
			WearedAccessoriesLeftBackVisible = false;
			SetImage(WearedAccessoriesLeftImageProperty, CoreBase.Game.Dictionary.Armors[armor.Id].IconURL);
			SetImageFromResource(WearedAccessoriesLeftClassTypeProperty, "materialClassBackground/material_background" + (int)armor.ClassType);
		}
		else
		{
			WearedAccessoriesLeftBackVisible = true;
		}
		AccessoriesLeftImageEffect = DataHelper.GetArmorImageEffectPath(armor);
		
		// Load Accessories Right
		armor = GetWearedArmor(6);
		if (armor != null)
		{
			WearedAccessoriesRightBackVisible = false;
			SetImage(WearedAccessoriesRightImageProperty, CoreBase.Game.Dictionary.Armors[armor.Id].IconURL);
			SetImageFromResource(WearedAccessoriesRightClassTypeProperty, "materialClassBackground/material_background" + (int)armor.ClassType);
		}
		else
		{
			WearedAccessoriesRightBackVisible = true;
		}
		AccessoriesRightImageEffect = DataHelper.GetArmorImageEffectPath(armor);

	}

	/// <summary>
	/// Gets the armor of a user that is worn, according to the SlotId.
	/// </summary>
	protected Data.ArmorData GetWearedArmor(int SlotId)
	{
		// Returns the first item in the given slot, or null when the slot is empty. Any further
		// items with the same slot id are ignored.
		return UserStatistic.Hero.Armors.List.FirstOrDefault(armor => armor.SlotId == SlotId);
	}


	/// <summary>
	/// Fuer Helm Details
	/// </summary>
	public void HelmClick()
	{
		// Hidden equipment opens the notice instead, so no item details can be opened while
		// HideArmor is set.
		if (HideArmor)
		{
			HiddenArmorClicked();
			return;
		}
		
		var armor = GetWearedArmor(1);
		if (armor != null)
		{
			// Nothing opens for an empty slot.
			PanelManager.OpenEnemyArmorPanel(armor, CoreBase.Game.Dictionary.Armors[armor.Id]);
		}
	}

	/// <summary>
	/// Fuer Brust Details
	/// </summary>
	public void ChestClick()
	{
		if (HideArmor)
		{
			HiddenArmorClicked();
			return;
		}
		
		var armor = GetWearedArmor(2);
		if (armor != null)
		{
			PanelManager.OpenEnemyArmorPanel(armor, CoreBase.Game.Dictionary.Armors[armor.Id]);
		}
	}

	/// <summary>
	/// Fuer Guertel Details
	/// </summary>
	public void BeltClick()
	{
		if (HideArmor)
		{
			HiddenArmorClicked();
			return;
		}
		
		// The belt button uses slot 5, the same slot shown as the left accessory.
		var armor = GetWearedArmor(5);
		if (armor != null)
		{
			PanelManager.OpenEnemyArmorPanel(armor, CoreBase.Game.Dictionary.Armors[armor.Id]);
		}
	}

	/// <summary>
	/// Fuer Waffen Details
	/// </summary>
	public void WeaponClick()
	{
		if (HideArmor)
		{
			HiddenArmorClicked();
			return;
		}
		
		var armor = GetWearedArmor(4);
		if (armor != null)
		{
			PanelManager.OpenEnemyArmorPanel(armor, CoreBase.Game.Dictionary.Armors[armor.Id]);
		}
	}

	/// <summary>
	/// Fuer Stiefel Details
	/// </summary>
	public void BootsClick()
	{
		if (HideArmor)
		{
			HiddenArmorClicked();
			return;
		}
		
		var armor = GetWearedArmor(3);
		if (armor != null)
		{
			PanelManager.OpenEnemyArmorPanel(armor, CoreBase.Game.Dictionary.Armors[armor.Id]);
		}
	}

	/// <summary>
	/// Fuer Amulett Details
	/// </summary>
	public void AmuletClick()
	{
		if (HideArmor)
		{
			HiddenArmorClicked();
			return;
		}
		
		// The amulet button uses slot 6, the same slot shown as the right accessory.
		var armor = GetWearedArmor(6);
		if (armor != null)
		{
			PanelManager.OpenEnemyArmorPanel(armor, CoreBase.Game.Dictionary.Armors[armor.Id]);
		}
	}

	public void ItemClicked(object itemIndex)
	{
		// Only a boxed int passes this check. Any other argument, or null, returns without
		// logging.
		var index = itemIndex as int?;
		if (index == null)
		{
			return;
		}
		// This only logs the click and opens nothing.
		CoreBase.LogVerbose(string.Format("Item icon with index {0} clicked", itemIndex));
	}

	public void HiddenArmorClicked()
	{
		// The dialog has a single close button that goes back. The text is filled with the results
		// of the two virtual formatters, so subclasses can change how the player and item names
		// look.
		PanelManager.OpenAlertDialog(new PanelManager.AlertDialogData
		{
			Caption = Language.Message.Attention,
			Text = string.Format(Language.ScannerSchild.ViewObscuredJarlhasUsedItemHideTheirHerosEquipment, FormattedPlayerName(), FormattedItemName(Language.Boosts.BoostsName[83].Value)),
			NoText = Language.Common.Close,
			NoAction = PanelManager.Back,
			HideYesButton = true,
			ShowCloseXButton = true
		});
	}

	/// <summary>
	/// Default uses the plain user name. Subclasses may override this to format it.
	/// </summary>
	protected virtual string FormattedPlayerName()
	{
		return UserStatistic.User.Name;
	}

	/// <summary>
	/// Default returns the item name unchanged. Subclasses may override this to format it.
	/// </summary>
	protected virtual string FormattedItemName(string itemName)
	{
		return itemName;
	}

	public void SkinSeasonDetailBtnClick()
	{
		SoundManager.Instance.PlaySoundByName("click_base");
		// Details are opened for the hero's current skin id, which may differ from the skin index
		// 0 used for the icon.
		var heroSkin = UserStatistic.Hero.SkinId;
		PanelManager.ThroneMailHeroSkinInfoDialog(heroSkin);
	}
	#endregion
}
