namespace Braredex.Vikings.Server.API.Dictionary {
    public enum ObtainType {
        /// <summary>
        /// How something is obtained: for resources or for money.
        /// </summary>
        Undefined = 0,
        Resources = 1,
        Money = 2,
        // Names the client uses that the list lacked; added after the existing values.
        Buy = 3,
        // The research block's names for Money and Resources.
        ByMoney = Money,
        ByRes = Resources,
        Combine = 6,
        Donate = 7,
        Fragments = 8,
        Free = 9,
        ImproveFinish = 10,
        Item = 11,
        Real = 12,
        // The mass combination hands on a stone combine for resources under this name.
        Resource = Resources,
        SilverMoney = 14,
        SmartTick = 15,
        Special = 16,
        Standard = 17,
        Vip = 18,
        Virtual = 19,
        None = Undefined
    }
}
