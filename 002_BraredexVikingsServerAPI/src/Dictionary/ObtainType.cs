namespace Braredex.Vikings.Server.API.Dictionary {
    public enum ObtainType {
        /// <summary>
        /// How something is obtained: for resources or for money.
        /// </summary>
        Undefined = 0,
        Resources = 1,
        Money = 2
    }
}
