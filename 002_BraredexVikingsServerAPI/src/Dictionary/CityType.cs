namespace Braredex.Vikings.Server.API.Dictionary {
    /// <summary>
    /// Castle is the only defined city kind; 0 means unset.
    /// </summary>
    public enum CityType {
        Undefined = 0,
        Castle = 1,
        // Names the client uses that the list lacked; added after the existing values.
        Capital = 2,
        City = 3,
        Main = 4,
        MainCity = 5,
        Normal = 6,
        Player = 7,
        User = 8,
        Default = Undefined
    }
}
