/// <summary>
/// A hero set (Data "setId") lacks skill points: its skills can be reset and given out again, or
/// the hero's current skills saved into it.
/// </summary>
public class HeroSetsAddPointsPanel : TextButtonsDialog
{
	protected override void CreateControls()
	{
		base.CreateControls();
		AddCaption(Language.SetHero.SetHeroCaption);
		AddText(Language.SetHero.InsufficientMemoryPoints);
		AddButton(Language.SetHero.SaveSetBtn, SaveClick, "Common/GreenBigButton");
		AddButton(Language.SetHero.ResetSkillsBtn, ResetClick);
		AddBottom();
	}

	public void SaveClick()
	{
		PanelManager.Back();
		CoreBase.Server.Hero.ResaveSet(CoreBase.Game.User.CurrentCityId, Data.Get<int>("setId"));
	}

	public void ResetClick()
	{
		PanelManager.Back();
		PanelManager.OpenHeroSkillResetDialog(false);
	}
}
