/// <summary>
/// Under an alliance city building: its progress shows bonuses once improved.
/// </summary>
public class AllianceCityBuildingCanBeImprovedBlock : WorldLocationTextBlock
{
	public AllianceCityBuildingCanBeImprovedBlock() : base(Language.ClanCity.ClanCityProgressesWillDisplayBonuses, "BuildingsPanel/AllianceCity/AllianceCityBuildingCanBeImprovedBlock")
	{
	}
}
