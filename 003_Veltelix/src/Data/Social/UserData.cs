namespace Data.Social
{
    using SimpleJson;

    /// <summary>
    /// Class UserData.
    /// </summary>
    public class UserData : BaseData
    {
        /// <summary>
        /// Social profile; reads a missing field as 0 or as an empty value.
        /// </summary>
        public UserData(JSONNode data) : base(data) {  }

        /// <summary>
        /// Gets the username.
        /// </summary>
        /// <value>Contains the user name.</value>
        public string Username { get { return GetCachedString("n"); } }

        /// <summary>
        /// Gets the photo url.
        /// </summary>
        /// <value>An URL by that the user's avatar is accessible</value>
        public string PhotoUrl { get { return GetCachedString("ph"); } }

        /// <summary>
        /// Gets the power.
        /// </summary>
        /// <value>Contains the power value.</value>
        public double Power { get { return GetCachedDouble("p"); } }

        /// <summary>
        /// Gets the castle level.
        /// </summary>
        /// <value>Contains the castle level.</value>
        public int CastleLevel { get { return GetCachedInt("cl"); } }

        /// <summary>
        /// Gets the kingdom id.
        /// </summary>
        /// <value>Contains the kingdom id.</value>
        public int KingdomId { get { return GetCachedInt("kid"); } }

        /// <summary>
        /// Gets the name of the kingdom.
        /// </summary>
        /// <value>Contains the name of the kingdom.</value>
        public string KingdomName { get { return GetCachedString("kn"); } }

        /// <summary>
        /// Gets the register time.
        /// </summary>
        /// <value>Contains the register time.</value>
        public uint RegisterTime { get { return GetCachedUInt("r"); } }

        /// <summary>
        /// Gets the visit time.
        /// </summary>
        /// <value>Contains the visit time.</value>
        public uint VisitTime { get { return GetCachedUInt("v"); } }

        /// <summary>
        /// Gets the login id.
        /// </summary>
        /// <value>Contains the login id.</value>
        public string LoginId { get { return GetCachedString("lid"); } }
    }
}
