namespace Data.Social
{
    using SimpleJson;

    /// <summary>
    /// Class <see cref="SocialSaveData"/>
    /// </summary>
    public class SocialSaveData : BaseData
    {
        /// <summary>
        /// Reads "bid" as the id.
        /// </summary>
        public SocialSaveData(JSONNode data) : base(data) {  }

        /// <summary>
        /// Gets the id.
        /// </summary>
        public int Id { get { return GetCachedInt("bid"); } }
    }
}
