
/*
 * Reads a battle ace's id from "id" and its level from "lvl".
 */
namespace Data
{
	public class BattleAce : BaseData
	{
		public BattleAce(SimpleJson.JSONNode data) : base(data)
		{
		}

		public int Id
		{
			get { return GetCachedInt("id"); }
		}

		public int Level
		{
			get { return GetCachedInt("lvl"); }
		}
	}
}
