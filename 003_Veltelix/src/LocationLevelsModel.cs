
/// <summary>
/// Read-only filter option for a level range from MinLevel to MaxLevel, which also points back to
/// the levels group that lists it.
/// </summary>
public class LocationLevelsModel : SearchModel
{
    public LocationLevelsModel(int minLevel, int maxLevel, string title, LocationsLevelsGroupsModel group, int id) : base(title, id)
    {
        MinLevel = minLevel;
        MaxLevel = maxLevel;
        LevelsGroup = group;
    }
    public int MinLevel { get; private set; }
    public int MaxLevel { get; private set; }
    public LocationsLevelsGroupsModel LevelsGroup { get; private set; }
}
