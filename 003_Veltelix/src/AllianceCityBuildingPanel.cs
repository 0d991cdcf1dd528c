using Braredex.Vikings.Server.API.Dictionary;
using DictionaryInfo;

/// <summary>
/// A building of the alliance city: the building panel, opened with IsAllianceCityPanel set so
/// the building's content and the top bar treat it as part of the alliance city.
/// </summary>
public class AllianceCityBuildingPanel : BuildingPanel
{
	/// <summary>
	/// The college gives its research tab, the storehouse the history of what was sent to it and the
	/// centre the city's profile, where the leader and rank 4 rename or destroy the city; the other alliance buildings
	/// have only their information tab.
	/// </summary>
	protected override void AddBuildingTabs(BuildingType type)
	{
		switch (Building.AllianceBuildingType)
		{
			case AllianceBuildingType.Center:
				var profile = IoCSetup.Resolve<AllianceCityProfileContainer>();
				AddTab(profile, TabButtonIcons.AllianceCityProfile, null);
				// As the clan city's other blocks, for the leader and rank 4 only.
				if (!CoreBase.Game.User.IsAllianceLeaderOrRang4)
				{
					break;
				}
				profile.AddChild(new WorldLocationTextBlock(Language.ClanCity.ChangeCityName_Caption, "AlliancePanel/AllianceUserRequestItem")).Clicked +=
					() => PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<ChangeAllianceCityNamePanel>());
				profile.AddChild(new WorldLocationTextBlock(Language.ClanCity.DestroyCity_btn, "AlliancePanel/AllianceUserRequestItem")).Clicked +=
					() => PanelManager.ShowDestroyAllianceCityDialog();
				break;
			case AllianceBuildingType.College:
				AddTab(new AllianceResearchContent(), TabButtonIcons.Research, Language.Researches_Dialog.Tab_Research);
				break;
			case AllianceBuildingType.Store:
				AddTab(IoCSetup.Resolve<AllianceCityStoreHistoryContent>(), TabButtonIcons.AllianceCityContribution, null);
				break;
		}
	}
}
