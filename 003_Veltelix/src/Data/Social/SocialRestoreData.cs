/*
 * Wraps a social restore reply and exposes its "bid" integer as Id.
 */
namespace Data.Social
{
    using SimpleJson;

    public class SocialRestoreData : BaseData
    {
        public SocialRestoreData(JSONNode data) : base(data) {  }

        public int Id { get { return GetCachedInt("bid"); } }
    }
}
