namespace Braredex.Vikings.Server.API.Dictionary
{
    /// <summary>
    /// Values run in blocks of six per tier, Warrior through Spy, in the same order as UnitType.
    /// Inserting or reordering a member shifts every later numeric value.
    /// </summary>
    public enum UnitId
    {
        Undefined = 0,
        Warrior1,
        Cavalry1,
        Archer1,
        Assassin1,
        Catapult1,
        Spy1,
        Warrior2,
        Cavalry2,
        Archer2,
        Assassin2,
        Catapult2,
        Spy2,
        Warrior3,
        Cavalry3,
        Archer3,
        Assassin3,
        Catapult3,
        Spy3,
        Warrior4,
        Cavalry4,
        Archer4,
        Assassin4,
        Catapult4,
        Spy4,
        Warrior5,
        Cavalry5,
        Archer5,
        Assassin5,
        Catapult5,
        Spy5,
    }

    /// <summary>
    /// Undefined is zero, so an unset or default field reads as no tier rather than Tier1.
    /// </summary>
    public enum UnitTier
    {
        Undefined = 0,
        Tier1,
        Tier2,
        Tier3,
        Tier4,
        Tier5,
    }

    public enum UnitType
    {
        Undefined = 0,
        Melee,
        Cavalry,
        Range,
        Killer,
        Siege,
        Scout,
    }

    public enum VipState
    {
        Undefined = 0,
        Inactive,
        Active,
    }

    /// <summary>
    /// Zero is Undefined so a default value never reads as Free.
    /// </summary>
    public enum WonderLocationState
    {
        Undefined = 0,
        Free,
        Competition,
        NonAggression,
        Captured
    }

}
