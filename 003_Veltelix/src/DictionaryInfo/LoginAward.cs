using System.Collections.Generic;

namespace DictionaryInfo
{
	/// <summary>
	/// A login reward entry; its awards sit under the nested key presents.presents.
	/// </summary>
	public class LoginAward
	{
		public readonly List<AwardBase> List = new List<AwardBase>();

		public LoginAward(SimpleJson.JSONNode data)
		{
			Id = data["_id"].AsInt;
			SimpleJson.JSONArray awardList = data["presents"]["presents"].AsArray;
			foreach (SimpleJson.JSONNode award in awardList)
			{
				// Create returns null for unknown award types, so the list can hold nulls.
				List.Add(AwardBase.Create(award));
			}
		}

		public int Id { get; private set; }
	}
}
