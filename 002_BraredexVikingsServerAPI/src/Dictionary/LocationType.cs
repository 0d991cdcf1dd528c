namespace Braredex.Vikings.Server.API.Dictionary{
    public enum LocationType
    {
        /// <summary>
        /// Map location kinds. Values are exchanged as numbers, so new kinds go at the end.
        /// </summary>
        Undefined = 0,
        Empty = 1,
        Land = 2,
        City = 3,
        Wood = 4,
        Stone = 5,
        Metal = 6,
        Food = 7,
        Silver = 8,
        Gold = 9,
        Wonder = 10,
        Monstr = 11,

        //lair
        WoodLair = 12,
        StoneLair = 13,
        MetalLair = 14,
        FoodLair = 15,
        SilverLair = 16,
        GoldLair = 17,

        CityPhantom = 18,
        GoldKb = 19,
        
        /// <summary>
        /// Alliance city codes 20 to 22 are for alliance city map locations.
        /// </summary>
        AllianceCity = 20,
        AllianceCityDummy = 21,
        AllianceCityWall = 22
    }
}
