/*
 * Filter option that puts one or more location types under a title, optionally tagged with a
 * location kind; the three-argument constructor leaves LocationKind at its enum default.
 */
using Braredex.Vikings.Server.API.Dictionary;
using System.Collections.Generic;


public class LocationTypesModel : SearchModel
{
    public LocationTypesModel(string title, List<LocationType> locations, int id) : base(title, id)
    {
        Locations = locations;
    }

    public LocationTypesModel(string title, List<LocationType> locations, LocationKind locationKind, int id) : this(title, locations, id)
    {
        LocationKind = locationKind;
    }

    public List<LocationType> Locations { get; private set; }
    public LocationKind LocationKind { get; private set; }
}
