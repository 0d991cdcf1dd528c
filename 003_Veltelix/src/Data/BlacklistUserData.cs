/*
 * Exposes a blacklisted user's id, name, photo, description and fraction from short keys, plus
 * location and alliance wrappers built on first read, each null when its key is absent.
 */
using SimpleJson;
namespace Data
{
    public class BlacklistUserData : BaseData, IContactData
    {
        public BlacklistUserData(JSONNode data)
            : base(data)
        { }

        public int Id { get { return GetCachedInt("uid"); } }
        public string Name { get { return GetCachedString("n"); } }
        public string Photo { get { return GetCachedString("ph"); } }
        public string Description { get { return GetCachedString("d"); } }
        public int Fraction { get { return GetCachedInt("f"); } }
        public LocationData Location { get { return GetCached<LocationData>("lcn"); } }
        public AllianceData Alliance { get { return GetCached<AllianceData>("aln"); } }
    }
}
