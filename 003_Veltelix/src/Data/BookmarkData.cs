/*
 * Wraps a map bookmark, copying kingdom, key and type into public fields and taking its point from
 * the attached user's location. Update reruns that copy after merging, so the fields follow the
 * new JSON.
 */
using SimpleJson;

namespace Data
{
	public class BookmarkData : BaseData
	{
		public int KingdomId;
		public int Key;
		public int Type;

		public Point Point = new Point();

		public BookmarkData( JSONNode data )
			: base(data)
		{
			InitBookmark();
		}

		public string Name { get { return GetCachedString("n"); } }
		public string Description { get { return GetCachedString("m"); } }
		public int MonsterId { get { return GetCachedInt("mn"); } }
		public string LocationPreviewUrl { get { return GetCachedString("lpr"); } }
		public int MonsterTimeId { get { return GetCachedInt("eid"); } }

		public UserData User { get { return GetCached<UserData>("usr"); } }

		private void InitBookmark()
		{
			KingdomId = GetCachedInt("kid");
			Key = GetCachedInt("bkk");
			Type = GetCachedInt("bt");

			UserData user = User;
			if(user == null) return;

			LocationData location = user.Location;
			if(location == null) return;

			// With no user or no location, Point keeps its previous value, which on first build is
			// a default Point.
			Point = location.Point;
		}

		public override void Update( BaseData data )
		{
			base.Update(data);

			InitBookmark();
		}
	}
}
