namespace Braredex.Vikings.Server.API.Dictionary
{
    /// <summary>
    /// Kind of a requirement of the dictionary (read from "type").
    /// </summary>
    public enum RequirementType
    {
        Undefined = 0,
        Building,
        Research,
        HeroSkill,
        AllianceBuilding,
        AllianceResearch,
        CounselorLevel,
        CounselorSkill,
        UnitsImprove,
        AllianceCityRecipe
    }
}
