/*
 * Rune fragment count whose type comes from "fid" when present and from "iid" otherwise, then
 * resolves to the dictionary's fragment entry.
 */
using SimpleJson;



using Braredex.Vikings.Server.API.Dictionary;



using DictionaryInfo;



namespace Data

{

	public class RuneFragmentData : BaseData

	{

		public RuneFragmentData(JSONNode data) : base(data) { }



		public int FragmentType { get { return GetCachedInt(Contains("fid") ? "fid" : "iid"); } }

		public int Count { get { return GetCachedInt("c"); } }



		public RuneFragment Fragment { get { return CoreBase.Game.Dictionary.RuneFragments[FragmentType]; } }

	}

}
