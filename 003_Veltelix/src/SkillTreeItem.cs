/// <summary>
/// Skill tree panel for either common hero skills or monster skills, backed by the user's hero or,
/// when setId is positive, by that hero set. The constructor picks the data provider and adds a
/// points block whose visibility sets the tree's top spacing. UpdatePoints reads free points from
/// the matching source into SkillPoints and the tab button counter, then refreshes the points
/// block.
/// </summary>
public class SkillTreeItem : SkillTreeItemBase<SkillContextBinding>
{
	public int CityId;

	public bool IsMonster;

	private readonly int _setId;

	private readonly HeroSkillTreePointsBlock _skillPointsBlock;

	public EZData.Property<string> SkillsBlockNameProperty
	{
		get;
	} = new EZData.Property<string>();

	public string SkillsBlockName
	{
		get
		{
			return SkillsBlockNameProperty.GetValue();
		}
		set
		{
			SkillsBlockNameProperty.SetValue(value);
		}
	}

	public SkillTreeItem(string prefabName, bool isMonster, int setId = -1)
		: base(prefabName)
	{
		IsMonster = isMonster;
		_setId = setId;
		if (_setId > 0)
		{
			// This provider is the one the base class hands to every skill binding and subscribes
			// to.
			base.HumanProvider = UserHeroSetDataProvider.InstanceForSetId(_setId);
		}
		else
		{
			base.HumanProvider = UserHeroDataProvider.Instance;
		}
		_skillPointsBlock = AddChild(IoCSetup.Resolve<HeroSkillTreePointsBlock>(isMonster, setId));
		_skillPointsBlock.IsVisibleProperty.OnChange += SkillPointsBlockIsVisibleChangeHandler;
		// Applied once right away so the spacing matches the block's initial visibility before any
		// change event.
		SkillPointsBlockIsVisibleChangeHandler();
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		SkillsBlockName = (IsMonster ? "@skills against monster@" : "@common hero skills@");
	}

	public override void Clean()
	{
		base.Clean();
		_skillPointsBlock.IsVisibleProperty.OnChange -= SkillPointsBlockIsVisibleChangeHandler;
	}

	public override void UpdatePoints()
	{
		if (_setId > 0)
		{
			UpdateHeroSetSkillPoints();
		}
		else
		{
			UpdateSkillPoints();
		}
		_skillPointsBlock.UpdateData();
	}

	private void UpdateHeroSetSkillPoints()
	{
		// Indexing Sets assumes the set id is present for the current city's hero.
		HeroSetData heroSetData = CoreBase.Game.User.CurrentCity.Hero.Sets[_setId];
		int num = (IsMonster ? heroSetData.FreeMonsterPoints : heroSetData.FreePoints);
		base.SkillPoints = num.ToString();
		if (base.TreeTabButton != null)
		{
			// Set-backed trees write AdditionalCounter, while the plain hero tree writes Counter.
			base.TreeTabButton.AdditionalCounter = (IsMonster ? heroSetData.FreeMonsterPoints : heroSetData.FreePoints);
			base.TreeTabButton.UpdateCounter();
		}
	}

	protected virtual void UpdateSkillPoints()
	{
		int num = (IsMonster ? CoreBase.Game.User.CurrentCity.Hero.FreePointsMonster : CoreBase.Game.User.CurrentCity.Hero.FreePoints);
		base.SkillPoints = num.ToString();
		if (base.TreeTabButton != null)
		{
			base.TreeTabButton.Counter = num;
			base.TreeTabButton.UpdateCounter();
		}
	}

	protected virtual void SkillPointsBlockIsVisibleChangeHandler()
	{
		base.TreeTopSpacing = (_skillPointsBlock.IsVisible ? 120 : 50);
	}
}
