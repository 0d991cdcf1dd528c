/*
 * Award of units: count from "count" and unit id from "unitId"; the name and round icon come from
 * DataHelper, called with 0 as the second argument.
 */
using Braredex.Vikings.Server.API.Dictionary;

namespace DictionaryInfo
{
	public class UnitAward : AwardBase
	{
		public UnitAward(SimpleJson.JSONNode data) : base(data, "count")
		{
			Id = (UnitId) data["unitId"].AsInt;
		}

		public UnitId Id { get; private set; }

		public override string GetLocalizedDescription()
		{
			return DataHelper.GetUnitName(Id, 0);
		}

		public override string GetIconPath()
		{
			return DataHelper.GetUnitRoundIcon(CoreBase.Game.Dictionary.Units[Id], 0);
		}
	}
}
