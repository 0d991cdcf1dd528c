/*
 * Titled filter option holding the list of level ranges that are offered together as one group.
 */
using System.Collections.Generic;

public class LocationsLevelsGroupsModel : SearchModel
{
    public LocationsLevelsGroupsModel(List<LocationLevelsModel> levels, string title, int id) : base(title, id)
    {
        Levels = levels;
    }
    public List<LocationLevelsModel> Levels { get; private set; }
}
