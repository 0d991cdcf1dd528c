/*
 * UserRatingsData holds the player's standing in one rating type, with the rating as a float and
 * the place as a string. UserRatingsEventData collects these entries from "rtu" together with the
 * period. GetRating searches the list in order and returns the first entry of the requested type,
 * or null.
 */
using Braredex.Vikings.Server.API;
using SimpleJson;
using System.Collections.Generic;

namespace Data
{
	public class UserRatingsData : BaseData
	{
		public UserRatingsData(JSONNode data) : base(data) {}

		public RatingType Type
		{
			get
			{
				return (RatingType)GetCachedInt("rid");
			}
		}

		public float Rating
		{
			get
			{
				return GetCachedFloat("r");
			}
		}

		public string Place
		{
			get
			{
				return GetCachedString("pl");
			}
		}
	}

	public class UserRatingsEventData
	{
		public readonly List<UserRatingsData> List = new List<UserRatingsData>();

		public UserRatingsEventData(Server.SocketEventData data)
		{
			Period = (RatingPeriodType)data.GetInt("pid");
			JSONArray rtu = data.GetArray("rtu");
			if (rtu == null)
			{
				// Without "rtu" the list stays empty, so GetRating returns null for every type.
				return;
			}
			for (int i = 0; i < rtu.Count; i++)
			{
				List.Add(new UserRatingsData(rtu[i]));
			}
		}

		public RatingPeriodType Period
		{
			get;
			private set;
		}

		/// <summary>
		/// Linear search; if several entries share a type, the earliest one in "rtu" is returned.
		/// </summary>
		public UserRatingsData GetRating(RatingType type)
		{
			for (int i = 0; i < List.Count; i++)
			{
				UserRatingsData data = List[i];
				if (data.Type == type)
				{
					return data;
				}
			}
			return null;
		}
	}
}
