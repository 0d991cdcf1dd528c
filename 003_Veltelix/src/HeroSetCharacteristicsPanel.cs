/// <summary>
/// What the skills saved in one of the hero's sets (Data "setId") give.
/// </summary>
public class HeroSetCharacteristicsPanel : CaptionPanel
{
	protected override void CreateControls()
	{
		base.CreateControls();
		Caption = Language.SetHero.SetHeroCaption;
		AddChild(IoCSetup.Resolve<HeroCharacteristicsContent>(UserHeroSetDataProvider.InstanceForSetId(Data.Get<int>("setId")).SkillsLevels));
	}
}
