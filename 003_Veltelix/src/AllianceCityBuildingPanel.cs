/// <summary>
/// A building of the alliance city: the building panel, opened with IsAllianceCityPanel set so
/// the building's content and the top bar treat it as part of the alliance city.
/// </summary>
public class AllianceCityBuildingPanel : BuildingPanel
{
}
