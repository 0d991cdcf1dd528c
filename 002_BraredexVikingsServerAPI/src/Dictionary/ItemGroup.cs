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
    }
}
