/*
 * Shows the current city's hero: the skin icon, level, and counts of free primary and monster
 * skill points, plus a skill-reset button. CreateControls sets the fixed captions, fills the data
 * once, and then subscribes UpdateData to the hero manager's level and hero change events; Clean
 * removes both handlers. UpdateData reloads the icon texture only when the skin icon path changes,
 * unloading the previous one. It half-fades each points widget whose count is zero.
 */
using UnityEngine;

public class CurrentHeroInfoBlock : DynamicControl
{
	/// <summary>
	/// Path of the currently loaded icon texture. Each refresh compares against it to skip
	/// reloading, and it is the path unloaded when the skin changes. It is null until the first
	/// load.
	/// </summary>
	private string _prevIconPath;

	private readonly EZData.Property<string> _privateHeroNameProperty;

	private readonly EZData.Property<Texture2D> _privateIconProperty;

	private readonly EZData.Property<int> _privateHeroLevelProperty;

	private readonly EZData.Property<int> _privatePrimaryPointsCountProperty;

	private readonly EZData.Property<string> _privatePrimaryPointsDescriptionProperty;

	private readonly EZData.Property<int> _privateMonsterPointsCountProperty;

	private readonly EZData.Property<string> _privateMonsterPointsDescriptionProperty;

	private readonly EZData.Property<string> _privateResetButtonTextProperty;

	public EZData.Property<string> HeroNameProperty
	{
		get
		{
			return _privateHeroNameProperty;
		}
	}

	public string HeroName
	{
		get
		{
			return HeroNameProperty.GetValue();
		}
		set
		{
			HeroNameProperty.SetValue(value);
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

	public EZData.Property<int> HeroLevelProperty
	{
		get
		{
			return _privateHeroLevelProperty;
		}
	}

	public int HeroLevel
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

	public EZData.Property<int> PrimaryPointsCountProperty
	{
		get
		{
			return _privatePrimaryPointsCountProperty;
		}
	}

	public int PrimaryPointsCount
	{
		get
		{
			return PrimaryPointsCountProperty.GetValue();
		}
		set
		{
			PrimaryPointsCountProperty.SetValue(value);
		}
	}

	public EZData.Property<string> PrimaryPointsDescriptionProperty
	{
		get
		{
			return _privatePrimaryPointsDescriptionProperty;
		}
	}

	public string PrimaryPointsDescription
	{
		get
		{
			return PrimaryPointsDescriptionProperty.GetValue();
		}
		set
		{
			PrimaryPointsDescriptionProperty.SetValue(value);
		}
	}

	public EZData.Property<int> MonsterPointsCountProperty
	{
		get
		{
			return _privateMonsterPointsCountProperty;
		}
	}

	public int MonsterPointsCount
	{
		get
		{
			return MonsterPointsCountProperty.GetValue();
		}
		set
		{
			MonsterPointsCountProperty.SetValue(value);
		}
	}

	public EZData.Property<string> MonsterPointsDescriptionProperty
	{
		get
		{
			return _privateMonsterPointsDescriptionProperty;
		}
	}

	public string MonsterPointsDescription
	{
		get
		{
			return MonsterPointsDescriptionProperty.GetValue();
		}
		set
		{
			MonsterPointsDescriptionProperty.SetValue(value);
		}
	}

	public EZData.Property<string> ResetButtonTextProperty
	{
		get
		{
			return _privateResetButtonTextProperty;
		}
	}

	public string ResetButtonText
	{
		get
		{
			return ResetButtonTextProperty.GetValue();
		}
		set
		{
			ResetButtonTextProperty.SetValue(value);
		}
	}

	/// <summary>
	/// Virtual so a subclass can point at another widget. UpdateData tests the result with Unity's
	/// bool conversion, so a missing widget only skips the fade.
	/// </summary>
	protected virtual UIWidget PrimaryPointsPath
	{
		get
		{
			return this.FindAndGetComponent<UIWidget>("PointsBlock/PrimaryPoints");
		}
	}

	protected virtual UIWidget MonsterPointsPath
	{
		get
		{
			return this.FindAndGetComponent<UIWidget>("PointsBlock/MonsterPoints");
		}
	}

	public CurrentHeroInfoBlock()
		: base("Hero/HeroSets/CurrentHeroInfoBlock")
	{
		EZData.Property<string> property = new EZData.Property<string>();
		EZData.Property<Texture2D> property2 = new EZData.Property<Texture2D>();
		EZData.Property<int> property3 = new EZData.Property<int>();
		EZData.Property<int> property4 = new EZData.Property<int>();
		EZData.Property<string> property5 = new EZData.Property<string>();
		EZData.Property<int> property6 = new EZData.Property<int>();
		EZData.Property<string> property7 = new EZData.Property<string>();
		EZData.Property<string> property8 = new EZData.Property<string>();
		_privateHeroNameProperty = property;
		_privateIconProperty = property2;
		_privateHeroLevelProperty = property3;
		_privatePrimaryPointsCountProperty = property4;
		_privatePrimaryPointsDescriptionProperty = property5;
		_privateMonsterPointsCountProperty = property6;
		_privateMonsterPointsDescriptionProperty = property7;
		_privateResetButtonTextProperty = property8;
	}

	public void ResetClick()
	{
		// With item key 4 present, a confirmation resets the skills directly, not for money;
		// otherwise the separate reset dialog opens.
		if (CoreBase.Game.User.Items.ContainsKey(4))
		{
			PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.AreYouSureWantResetHeroSkills, delegate
			{
				CoreBase.Server.Hero.ResetSkills(CoreBase.Game.User.CurrentCityId, false);
				// Closes the confirmation once the request is sent; the No button calls Back as
				// well.
				PanelManager.Back();
			}, Language.Common.Yes, PanelManager.Back, Language.Common.Noo, false);
		}
		else
		{
			// Opens the reset dialog with no panel data.
			PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<HeroSkillsResetDialog>(), null, -1f);
		}
	}

	/// <summary>
	/// Removes the same handler from both events added in CreateControls. Without this, the hero
	/// manager would keep refreshing a cleaned-up control.
	/// </summary>
	public override void Clean()
	{
		base.Clean();
		CoreBase.Game.HeroManager.HeroLevelChanged -= HeroUpdateHandler;
		CoreBase.Game.HeroManager.HeroChanged -= HeroUpdateHandler;
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		HeroName = Language.SetHero.CurrentSetHero;
		PrimaryPointsDescription = Language.SetHero.BasicSkills;
		MonsterPointsDescription = Language.PalaceWarrior_HeroSkills_Screen.TabInvadersSkills;
		ResetButtonText = Language.SetHero.ResetSkillsBtn;
		// Fills the values before subscribing, so the block is current as soon as it is created.
		UpdateData();
		CoreBase.Game.HeroManager.HeroLevelChanged += HeroUpdateHandler;
		CoreBase.Game.HeroManager.HeroChanged += HeroUpdateHandler;
	}

	private void UpdateData()
	{
		Data.HeroData hero = CoreBase.Game.User.CurrentCity.Hero;
		if (hero == null)
		{
			// With no hero, every value is left unchanged, including an icon loaded earlier.
			return;
		}
		string heroSkinIcon = DataHelper.GetHeroSkinIcon(hero);
		// If the skin icon is unchanged, no texture work happens. Otherwise the old texture is
		// unloaded, the new path is stored, and a load starts. Icon is only set when the load
		// callback fires, so it can briefly show the previous texture.
		if (_prevIconPath != heroSkinIcon)
		{
			Bundles.Textures.UnloadAsset(_prevIconPath);
			_prevIconPath = heroSkinIcon;
			LoadWaiter<Texture2D> waiter = new LoadWaiter<Texture2D>
			{
				Preload = false,
				sender = this,
				Callback = delegate(Texture2D texture)
				{
					Icon = texture;
				}
			};
			Bundles.Textures.Load(waiter, _prevIconPath);
		}
		HeroLevel = hero.Level;
		PrimaryPointsCount = hero.FreePoints;
		MonsterPointsCount = hero.FreePointsMonster;
		UIWidget primaryPointsPath = PrimaryPointsPath;
		if ((bool)primaryPointsPath)
		{
			// A count of 0 gives alpha 0.5; any other count, such as 3, gives full opacity.
			primaryPointsPath.alpha = ((hero.FreePoints == 0) ? 0.5f : 1f);
		}
		primaryPointsPath = MonsterPointsPath;
		if ((bool)primaryPointsPath)
		{
			primaryPointsPath.alpha = ((hero.FreePointsMonster == 0) ? 0.5f : 1f);
		}
	}

	/// <summary>
	/// The int argument of both events is ignored; any change refreshes the whole block.
	/// </summary>
	private void HeroUpdateHandler(int v)
	{
		UpdateData();
	}
}
