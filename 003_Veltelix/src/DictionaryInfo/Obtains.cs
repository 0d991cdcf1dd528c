/*
 * Holds obtain conditions keyed by obtain type, either given directly as real and virtual
 * conditions or parsed from a JSON array by Parse. Readers ask through Real, Virtual, Special or
 * Get, each of which returns null for a type with no condition.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;

namespace DictionaryInfo
{
	public class Obtains
	{
		private readonly Dictionary<ObtainType, Condition> _condictions;


		public Obtains(Condition r, Condition v)
		{
			// Only Real and Virtual are set here, so Special reads as null.
			_condictions = new Dictionary<ObtainType, Condition>(3, EnumComparer.ObtainType);
			_condictions[ObtainType.Virtual] = v;
			_condictions[ObtainType.Real] = r;
		}

		public Obtains(Dictionary<ObtainType, Condition> conditions)
		{
			// The given map is copied, so later changes to it don't reach this instance.
			_condictions = new Dictionary<ObtainType, Condition>(conditions, EnumComparer.ObtainType);
		}

		public Condition Real
		{
			get { return Get(ObtainType.Real); }
		}

		public Condition Virtual
		{
			get { return Get(ObtainType.Virtual); }
		}

		public Condition Special
		{
			get { return Get(ObtainType.Special); }
		}

		public static Obtains Parse(SimpleJson.JSONNode data, string key = "obtainsContainer")
		{
			// The array is looked for under data[key]["obtains"] first, then directly under
			// data["obtains"].
			SimpleJson.JSONNode obtainsArray = null;
			SimpleJson.JSONNode obtainsContainer = data[key];
			if (obtainsContainer != null)
			{
				obtainsArray = obtainsContainer["obtains"];
			}

			if (obtainsArray == null)
			{
				obtainsArray = data["obtains"];
			}
			if (obtainsArray == null)
			{
				return null;
			}
			SimpleJson.JSONArray arr = obtainsArray.AsArray;
			// A node that isn't an array gives null, like a missing one.
			if (arr == null)
			{
				return null;
			}
			Dictionary<ObtainType, Condition> cds = new Dictionary<ObtainType, Condition>(EnumComparer.ObtainType);
			for (int i = 0, imax = arr.Count; i < imax; i++)
			{
				SimpleJson.JSONNode a = arr[i];
				// Each entry's type comes from "obtainType" or, failing that, "obtainId"; a
				// repeated type keeps the later condition.
				ObtainType obtainType = (ObtainType) (a.ContainsKey("obtainType") ? a["obtainType"].AsInt : a["obtainId"].AsInt);
				cds[obtainType] = Condition.Create(a);
			}
			return new Obtains(cds);
		}

		public Condition Get(ObtainType type)
		{
			if (_condictions == null)
			{
				return null;
			}

			Condition res;
			return _condictions.TryGetValue(type, out res) ? res : null;
		}

		public override string ToString()
		{
			// Special is not included in this text.
			return string.Format("Obtains:\n    real='{0}',\n    virtual='{1}'", Real, Virtual);
		}
	}
}
