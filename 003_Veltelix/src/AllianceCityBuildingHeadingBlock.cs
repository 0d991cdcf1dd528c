/// <summary>
/// The heading above the conditions of founding the alliance city.
/// </summary>
public class AllianceCityBuildingHeadingBlock : WorldLocationTextBlock
{
	public AllianceCityBuildingHeadingBlock() : base(Language.ClanCity.ConditionForBuildClanCity, "AllianceCity/AllianceCityBuildingHeadingBlock")
	{
	}
}
