namespace Braredex.Vikings.Server.API.Dictionary {
    public enum ItemGroup {
        /// <summary>
        /// Broad item grouping; 0 means ungrouped.
        /// </summary>
        Undefined = 0,
        Bonus = 1,
        Resource = 2,
        SpeedUp = 3,
        Battle = 4,
        Treasure = 5,
        // Names the client uses that the list lacked; added after the existing values.
        Boost = 6,
        Boosters = 7,
        BuilderBoost = 8,
        Common = 9,
        Laboratory = 10,
        PaidItems = 11,
        WorldMapActionItems = 12,
        None = Undefined,
        Unknown = Undefined
    }
}
