namespace Data.Social
{
    using SimpleJson;

    /// <summary>
    /// Class StateData
    /// </summary>
    public class StateData : BaseData
    {
        /// <summary>
        /// Each social flag reads false when its key is missing.
        /// </summary>
        public StateData(JSONNode data) : base(data) {  }

        /// <summary>
        /// Gets a value indicating whether this instance is facebook social.
        /// </summary>
        /// <value><c>true</c> if this instance is facebook; otherwise, <c>false</c>.</value>
        public bool IsFacebook { get { return GetCachedBool("fb"); } }

        /// <summary>
        /// Gets a value indicating whether this instance is game center social.
        /// </summary>
        /// <value><c>true</c> if this instance is game center; otherwise, <c>false</c>.</value>
        public bool IsGameCenter { get { return GetCachedBool("gc"); } }

        /// <summary>
        /// Gets a value indicating whether this instance is use google play games id for authorization.
        /// </summary>
        /// <value><c>true</c> if this instance is google play games; otherwise, <c>false</c>.</value>
        public bool IsPlayGames { get { return GetCachedBool("gp"); } }
	}
}
