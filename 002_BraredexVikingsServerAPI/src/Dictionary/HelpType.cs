namespace Braredex.Vikings.Server.API.Dictionary {
    public enum HelpType {
        /// <summary>
        /// The help kinds match the processes a clanmate can speed up.
        /// </summary>
        Undefined = 0,
        Construct = 1,
        Explore = 2,
        LazaretRecover = 3,
        // Names the client uses that the list lacked; added after the existing values.
        Construction = 4,
        Improve = 5,
        Research = 6,
        UnitImprove = 7
    }
}
