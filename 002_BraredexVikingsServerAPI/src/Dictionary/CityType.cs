namespace Braredex.Vikings.Server.API.Dictionary {
    /// <summary>
    /// Castle is the only defined city kind; 0 means unset.
    /// </summary>
    public enum CityType {
        Undefined = 0,
        Castle = 1
    }
}
