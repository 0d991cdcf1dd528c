using SimpleJson;

namespace DictionaryInfo
{
	/// <summary>
	/// A passive bonus a counselor quality gives: an effect of the "effects" section and its value.
	/// </summary>
	public class CounselorPassiveSkill
	{
		public CounselorPassiveSkill(JSONNode data)
		{
			EffectId = data["effectId"].AsInt;
			Value = data["value"].AsDouble;
		}

		public int EffectId { get; private set; }

		public double Value { get; private set; }
	}
}
