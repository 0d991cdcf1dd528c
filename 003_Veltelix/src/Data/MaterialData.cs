/*
 * Material with an id and per-class counts read from "cls". Update merges the new data and then
 * re-reads "cls". Each listed class's count is overwritten, while classes missing from the new
 * data keep their old counts.
 */
using System.Collections.Generic;



using Braredex.Vikings.Server.API.Dictionary;

using SimpleJson;



namespace Data

{

	public class MaterialData : BaseData

	{

		public readonly Dictionary<MaterialClassType, int> Classes = new Dictionary<MaterialClassType, int>(EnumComparer.MaterialClassType);



		public MaterialData(JSONNode data) : base(data) { UpdateData(); }



		public int MaterialId { get { return GetCachedInt("mid"); } }



		public override void Update(BaseData data) { base.Update(data); UpdateData(); }



		private void UpdateData()

		{

			JSONArray array = GetJsonNode("cls").AsArray;

			if (array == null) return;



			foreach (JSONNode node in array)

			{

				Classes[(MaterialClassType)node["cid"].AsInt] = node["c"].AsInt;

			}

		}

	}

}
