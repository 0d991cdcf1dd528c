using System;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;

namespace Data
{
	/// <summary>
	/// What the map needs to draw one march, own (IntKey) or another player's (StringKey, Sender,
	/// EnemyFraction); MarchData and EnemyMarchData fill it in GetViewData.
	/// </summary>
	public class MarchViewData
	{
		public bool IsMyMarch;
		public bool HasHero;
		public string IntKey;
		public string StringKey;
		public int KingdomId;
		public UserData Sender;
		public int EnemyFraction;
		public MarchType Type;
		public MarchDirection Direction;
		public Point StartPoint;
		public LocationType StartPointType;
		public Point EndPoint;
		public LocationType EndPointType;
		public DateTime StartTime;
		public DateTime EndTime;
	}
}
