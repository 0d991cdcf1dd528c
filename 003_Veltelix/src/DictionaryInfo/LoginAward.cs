/*
 * Awards for one login entry, with its id from "_id" and the awards built from the nested
 * presents.presents array through AwardBase.Create.
 */
using System.Collections.Generic;

namespace DictionaryInfo
{
	public class LoginAward
	{
		public readonly List<AwardBase> List = new List<AwardBase>();

		public LoginAward(SimpleJson.JSONNode data)
		{
			Id = data["_id"].AsInt;
			SimpleJson.JSONArray awardList = data["presents"]["presents"].AsArray;
			foreach (SimpleJson.JSONNode award in awardList)
			{
				// Create returns null for unknown award types, which are skipped.
				AwardBase created = AwardBase.Create(award);
				if (created != null)
					List.Add(created);
			}
		}

		public int Id { get; private set; }
	}
}
