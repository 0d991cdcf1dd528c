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
        // Names the client uses that the list lacked; added after the existing values.
        Paladin_1 = 31,
        Spearman_1 = 32,
        Archer_1 = Archer1,
        Cavalry_1 = Cavalry1,
        Default = Undefined,
        Empty = Undefined,
        Infantry_1 = Warrior1,
        Invalid = Undefined,
        None = Undefined,
        Scout_1 = Spy1,
        Unknown = Undefined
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
        // Names the client uses that the list lacked; added after the existing values.
        Tier6 = 6,
        Advanced = Tier2,
        Basic = Tier1,
        Champion = Tier4,
        Elite = Tier3,
        Legend = Tier5,
        None = Undefined,
        T6 = Tier6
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
        // Names the client uses that the list lacked; added after the existing values.
        Paladin = 7,
        Spearman = 8,
        Transport = 9,
        Archer = Range,
        CavalryTroops = Cavalry,
        Empty = Undefined,
        Infantry = Melee,
        Invalidated = Undefined,
        KillerTroops = Killer,
        Machine = Siege,
        MeleeInfantry = Melee,
        MeleeTroops = Melee,
        None = Undefined,
        RangedTroops = Range,
        Ranger = Range,
        ScoutTroops = Scout,
        SiegeTroops = Siege,
        Spy = Scout,
        Spyware = Scout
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
        Captured,
        // Names the client uses that the list lacked; added after the existing values. The throne's dialog and
        // panel name its three states twice: not captured (Free), held while its cooldown runs and its emperor's reign.
        AllianceWar = 5,
        AllianceWarDeclared = 6,
        Blocked = CapturedAfterCooldown,
        CapturedAfterCooldown = 8,
        CapturedBeforeCooldown = 9,
        CapturedByAlliance = CapturedBeforeCooldown,
        Capturing = 11,
        ExactlyDefended = 12,
        Inactive = 13,
        NotCaptured = Free,
        Occupied = CapturedBeforeCooldown,
        Protected = 16,
        Seige = 17,
        Siege = 18,
        UnderConstruction = CapturedAfterCooldown,
        UnderProtection = 20,
        Unlooted = 21
    }

}
