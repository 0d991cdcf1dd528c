/*
 * Price in rune fragments of a type read from "FragmentType"; ToString adds the fragment name from
 * the dictionary, or "unknown" if the type isn't there.
 */
namespace DictionaryInfo
{
	public class RuneFragmetPrice : PriceBase
	{
		public RuneFragmetPrice(SimpleJson.JSONNode data) : base(data)
		{
			FragmentType = data["FragmentType"].AsInt;
		}

		public int FragmentType { get; private set; }

		public override string ToString()
		{
			return string.Format("{0} rune fragments of {1}, class {2}", Value, FragmentType, CoreBase.Game.Dictionary.RuneFragments.ContainsKey(FragmentType) ? CoreBase.Game.Dictionary.RuneFragments[FragmentType].Name : "unknown");
		}
	}
}
