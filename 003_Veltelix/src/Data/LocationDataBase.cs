/*
 * Base for map locations: Type is read from "lid" once at construction and kept in a public field
 * that subclasses may change, and Point is built lazily from "lx", "ly" and "kid".
 */
using Braredex.Vikings.Server.API.Dictionary;

namespace Data
{
	public class LocationDataBase : TimerData
	{
		public LocationType Type;
		private Point _point;

		public LocationDataBase(SimpleJson.JSONNode data) : this(data, System.DateTime.Now)
		{
		}

		public LocationDataBase(SimpleJson.JSONNode data, System.DateTime receiveTime) : base(data, receiveTime)
		{
			Type = (LocationType)GetCachedInt("lid");
		}

		public Point Point
		{
			get
			{
				if (_point == null)
				{
					_point = new Point(GetCachedInt("lx"), GetCachedInt("ly"),
						GetCachedInt("kid"));
				}
				return _point;
			}
		}
	}
}
