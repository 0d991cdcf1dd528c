using Braredex.Vikings.Server.API.Dictionary;
using DictionaryInfo;

/// <summary>
/// A building of the alliance city: the building panel, opened with IsAllianceCityPanel set so
/// the building's content and the top bar treat it as part of the alliance city.
/// </summary>
public class AllianceCityBuildingPanel : BuildingPanel
{
	/// <summary>
	/// The college gives its research tab and the storehouse the history of what was sent to it; the
	/// other alliance buildings have only their information tab.
	/// </summary>
	protected override void AddBuildingTabs(BuildingType type)
	{
		switch (Building.AllianceBuildingType)
		{
			case AllianceBuildingType.College:
				AddTab(new AllianceResearchContent(), TabButtonIcons.Research, Language.Researches_Dialog.Tab_Research);
				break;
			case AllianceBuildingType.Store:
				AddTab(IoCSetup.Resolve<AllianceCityStoreHistoryContent>(), TabButtonIcons.AllianceCityContribution, null);
				break;
		}
	}
}
