/// <summary>
/// What the hero's skills give.
/// </summary>
public class HeroCharacteristicsPanel : CaptionPanel
{
	protected override void CreateControls()
	{
		base.CreateControls();
		Caption = Language.PalaceWarrior_Dialog.HerosSkillsTab;
		AddChild(IoCSetup.Resolve<HeroCharacteristicsContent>(CoreBase.Game.User.CurrentCity.Hero.Skills));
	}
}
