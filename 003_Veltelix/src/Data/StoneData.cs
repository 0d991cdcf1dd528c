/*
 * Base for owned stones; each subclass passes the key that holds the stone type and resolves Stone
 * from it. Classes is filled from "cls" on construction and re-read after each Update. Counts are
 * overwritten per class, and classes absent from the new data are not removed.
 */
using System.Collections.Generic;



using SimpleJson;



using DictionaryInfo;



using Braredex.Vikings.Server.API.Dictionary;



namespace Data {

	public abstract class StoneData : BaseData {

		public abstract Stone Stone { get; }



		public readonly Dictionary<MaterialClassType, int> Classes = new Dictionary<MaterialClassType, int>(EnumComparer.MaterialClassType);

		private readonly string _typeKey;



		protected StoneData(JSONNode data, string typeKey) : base(data) { UpdateData(); _typeKey = typeKey; }



		public int Type { get { return GetCachedInt(_typeKey); } }



		public override void Update(BaseData data) { base.Update(data); UpdateData(); }



		private void UpdateData() {

			JSONArray array = GetJsonNode("cls").AsArray;

			if (array == null) return;



			foreach (JSONNode node in array) {

				Classes[(MaterialClassType)node["cid"].AsInt] = node["c"].AsInt;

			}

		}

	}

}
