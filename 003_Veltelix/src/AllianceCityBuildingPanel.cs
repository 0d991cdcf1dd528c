using Braredex.Vikings.Server.API.Dictionary;
using DictionaryInfo;

/// <summary>
/// A building of the alliance city: the building panel's information tab, then the tabs of what
/// the alliance building does.
/// </summary>
public class AllianceCityBuildingPanel : BuildingPanel
{
	protected override void AddBuildingTabs(BuildingType type)
	{
		switch (Building.AllianceBuildingType)
		{
			case AllianceBuildingType.Store:
			case AllianceBuildingType.ClanStorage:
				AddTab(IoCSetup.Resolve<AllianceCityStoreHistoryContent>(), TabButtonIcons.Storage, Language.ClanCity.PaidHistory);
				break;
		}
	}
}
