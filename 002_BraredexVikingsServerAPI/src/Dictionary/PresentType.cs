/*
 * Names the kinds of reward a present can grant, each as a fixed integer. Names with similar
 * meanings are still separate integers and never compare equal, such as AllianceResource (13) and
 * AllianceResources (14), Resource (4) and Resources (42), or Xp (1), Exp (20) and Experience
 * (21).
 */
using System;

namespace Braredex.Vikings.Server.API.Dictionary
{
    [Serializable]
    public enum PresentType
    {
        Undefined = 0,
        Xp = 1,
        Money = 2,
        Item = 3,
        Resource = 4,
        Unit = 5,
        Material = 6,
        VipPoints = 7,
        LoyaltyPoints = 8,
        ValorPoints = 9,
        Jewelry = 10,
        SelfContainer = 11,
        AllyContainer = 12,
        AllianceResource = 13,
        // Names the client uses that the list lacked; added after the existing values.
        AllianceResources = 14,
        Armor = 15,
        Coins = 16,
        Counselor = 17,
        CounselorXp = 18,
        Energy = 19,
        Exp = 20,
        Experience = 21,
        Famepoint = 22,
        Fate = 23,
        Ffootprint = 24,
        Gold = 25,
        GoldCoins = 26,
        HHonor = 27,
        HiddenresourceC4 = 28,
        HLoyalty = 29,
        Jewel = 30,
        LoveStatus = 31,
        LoyalityPoints = 32,
        LoyaltyPoint = 33,
        MeritPoints = 34,
        Mineral = 35,
        PointsOfLoyalty = 36,
        PointsOfValour = 37,
        PresentItem = 38,
        ProductionSpeedup = 39,
        ResourceProduction = 40,
        ResourceProductionPercent = 41,
        Resources = 42,
        Rune = 43,
        RuneFragment = 44,
        RuneSlot = 45,
        Spell = 46,
        Stamina = 47,
        Stone = 48,
        Streng = 49,
        StringLesserFate = 50,
        ValorPoint = 51,
        VendorCoins = 52,
        Vip = 53,
        VipPoint = 54,
        VipScore = 55,
        /// <summary>
        /// None is the only alias here, sharing 0 with Undefined, so Enum.GetName for 0 may return
        /// either of the two names.
        /// </summary>
        None = Undefined
    }
}
