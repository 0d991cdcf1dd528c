using System.Collections.Generic;
using SimpleJson;

namespace Data
{
	/// <summary>
	/// One entry of the alliance city store history. Two entries with the same key ("hkk") are
	/// equal, so an entry that comes again in an overlapping page is recognised.
	/// </summary>
	public class ResourceHistoryData : BaseData
	{
		public ResourceHistoryData(JSONNode data) : base(data) { }

		public string Key { get { return GetCachedString("hkk"); } }
		/// <summary>
		/// The clansman ("usr") and the resources he sent ("rss": "rid", "v").
		/// </summary>
		public UserData User { get { return GetCached<UserData>("usr"); } }
		public List<CityResourceData> Resources { get { return GetCached<ArrayData<CityResourceData>>("rss").List; } }

		public override bool Equals(object obj)
		{
			var other = obj as ResourceHistoryData;
			return other != null && other.Key == Key;
		}

		public override int GetHashCode()
		{
			return Key.GetHashCode();
		}
	}
}
