/*
 * RatingsData wraps one leaderboard entry: a user, a numeric rating and a place, all read through
 * cached getters. RatingsEventData reads the rating type and period from "rid" and "pid" and the
 * "f", "c" and "t" integers into From, Count and Total. It then builds one RatingsData per element
 * of "rtn", in array order.
 */
using Braredex.Vikings.Server.API;
using SimpleJson;

namespace Data
{
	public class RatingsData : BaseData
	{
		public RatingsData(JSONNode data) : base(data) {}

		public UserData User
		{
			get
			{
				return GetCached<UserData>("usr");
			}
		}

		public double Rating
		{
			get
			{
				return GetCachedDouble("r");
			}
		}

		public string Place
		{
			get
			{
				// The place is kept as the server's string and is not parsed into a number.
				return GetCachedString("pl");
			}
		}
	}

	public class RatingsEventData
	{
		public readonly System.Collections.Generic.List<RatingsData> List = new System.Collections.Generic.List<RatingsData>();

		public RatingsEventData(Server.SocketEventData data)
		{
			Type = (RatingType)data.GetInt("rid");
			Period = (RatingPeriodType)data.GetInt("pid");
			From = data.GetInt("f");
			Count = data.GetInt("c");
			Total = data.GetInt("t");
			JSONArray rtn = data.GetArray("rtn");
			// The header fields are set before this check, so an event without "rtn" still carries
			// them, with an empty list.
			if (rtn == null)
			{
				return;
			}
			for (int i = 0; i < rtn.Count; i++)
			{
				List.Add(new RatingsData(rtn[i]));
			}
		}

		public RatingType Type
		{
			get;
			private set;
		}

		public RatingPeriodType Period
		{
			get;
			private set;
		}

		public int From
		{
			get;
			private set;
		}

		public int Count
		{
			get;
			private set;
		}

		public int Total
		{
			get;
			private set;
		}
	}
}
