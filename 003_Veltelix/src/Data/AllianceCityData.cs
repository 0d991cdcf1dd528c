using System;
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;

namespace Data
{
	/// <summary>
	/// The alliance city as the server sends it: its state, where it stands ("x", "y", "kid"), its
	/// resources, alliance resources and items, and the countdown of its construction.
	/// </summary>
	public class AllianceCityData : TimerData
	{
		private Point _point;

		public AllianceCityData(JSONNode data) : this(data, DateTime.Now) { }

		public AllianceCityData(JSONNode data, DateTime receiveTime) : base(data, receiveTime) { }

		public AllianceCityStatus Status { get { return (AllianceCityStatus)GetCachedInt("st"); } }
		public string Name { get { return GetCachedString("n"); } }
		public int KingdomId { get { return GetCachedInt("kid"); } }
		public double Power { get { return GetCachedDouble("pwr"); } }
		/// <summary>
		/// Server time the city was founded.
		/// </summary>
		public double CreationTime { get { return GetCachedDouble("ct"); } }
		public ArrayData<CityResourceData> Resources { get { return GetCached<ArrayData<CityResourceData>>("rss"); } }
		/// <summary>
		/// The same stock read by the clan's names: AllianceResourceType's ids are the resources' ids.
		/// </summary>
		public ArrayData<CityResourceData> AllianceResources { get { return GetCached<ArrayData<CityResourceData>>("rss"); } }
		public ArrayData<ItemData> Items { get { return GetCached<ArrayData<ItemData>>("itm"); } }

		/// <summary>
		/// The key of the construction queue ("ckk"), which the speedup names.
		/// </summary>
		public override string TimerKey { get { return GetCachedString("ckk"); } }

		public Point Point
		{
			get
			{
				if (_point == null) {
					_point = new Point(GetCachedInt("x"), GetCachedInt("y"), KingdomId);
				}
				return _point;
			}
		}

		public override void Update(BaseData data)
		{
			base.Update(data);
			_point = null;
		}
	}
}
