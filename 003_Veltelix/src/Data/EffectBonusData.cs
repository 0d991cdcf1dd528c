/*
 * Pairs an effect id from "eid" with a float value from "v".
 */
using SimpleJson;

namespace Data
{
	public class EffectBonusData : BaseData
	{
		public EffectBonusData(JSONNode data) : base(data) { }

		public int Id { get { return GetCachedInt("eid"); } }
		public float Value { get { return GetCachedFloat("v"); } }
	}
}
