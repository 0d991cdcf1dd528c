using System;

namespace Braredex.Vikings.Server.API.Dictionary
{
    [Serializable]
    public enum PresentType
    {
        /// <summary>
        /// Reward kinds. The number decides how a present entry is read, so values must stay fixed.
        /// </summary>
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
        /// <summary>
        /// SelfContainer goes to the receiver and AllyContainer to allies.
        /// </summary>
        SelfContainer = 11,
        AllyContainer = 12,
        AllianceResource = 13
    }
}
