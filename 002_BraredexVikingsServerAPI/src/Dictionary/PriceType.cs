namespace Braredex.Vikings.Server.API.Dictionary {
    public enum PriceType {
        /// <summary>
        /// Price kinds mirror part of PresentType, but the numbers differ, so never cast between
        /// the two.
        /// </summary>
        Undefined = 0,
        Item = 1,
        Money = 2,
        Resource = 3,
        Material = 4,
        Jewelry = 5,
        LoyaltyPoint = 6,
        AllianceResource = 7,
        // Names the client uses that the list lacked; added after the existing values.
        Resources = 8,
        UserItem = 9,
        // A price in rune fragments (DictionaryInfo.RuneFragmetPrice).
        RuneFragment = 10
    }
}
