/// <summary>
/// A skill of the hero or counselor (Data.SkillId, Data.HumanProvider): its description, what its
/// next level asks and gives, and the upgrade.
/// </summary>
public class HeroSkillDetailsPanel : CaptionPanel
{
	protected Scroll _scroll;

	protected override void CreateControls()
	{
		base.CreateControls();
		HumanDataProvider human = Data.HumanProvider ?? UserHeroDataProvider.Instance;
		Caption = human.TextProvider.GetSkillName(Data.SkillId, false);
		var background = AddChild(new BackgroundControl());
		_scroll = background.AddChild(new Scroll());
		_scroll.AddChild(IoCSetup.Resolve<HeroSkillDescriptionBlock>());
		AddBlocks();
	}

	protected virtual void AddBlocks()
	{
		_scroll.AddChild(new HeroSkillRequirementBlock());
		_scroll.AddChild(IoCSetup.Resolve<HeroSkillImproveBlock>("Hero/HeroSkillImproveBlock"));
		_scroll.AddChild(IoCSetup.Resolve<HeroSkillMaxLevelBlock>("Hero/HeroSkillMaxLevelBlock"));
	}
}
