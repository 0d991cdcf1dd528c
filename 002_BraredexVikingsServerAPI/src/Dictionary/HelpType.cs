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
        Improve = 5,
        UnitImprove = 7,
        // The screens' names of the construction and research helps.
        Construction = Construct,
        Research = Explore
    }
}
