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
		int setId = Data.Get<int>("setId");
		PanelManager.Back();
		// A set the hero does not have yet is created, under the name its dialog asks for, once the hero's set
		// points reach its RequeredPoints (as its slot reckons them); short of them, the points items are offered.
		if (!CoreBase.Game.User.CurrentCity.Hero.Sets.ContainsKey(setId))
		{
			if (CoreBase.Game.User.CurrentCity.Hero.SetsPoints < CoreBase.Game.Dictionary.HeroSets[setId].RequeredPoints)
			{
				PanelManager.ShowSimpleResourceShopPanel(Braredex.Vikings.Server.API.Dictionary.ItemType.PointsForSet);
				return;
			}
			PanelData panelData = new PanelData();
			panelData.Set("setId", setId);
			PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<CreateChangeHeroSetDialog>(), panelData, -1f);
			return;
		}
		CoreBase.Server.Hero.ResaveSet(CoreBase.Game.User.CurrentCityId, setId);
	}

	public void ResetClick()
	{
		PanelManager.Back();
		PanelManager.OpenHeroSkillResetDialog(false);
	}
}
