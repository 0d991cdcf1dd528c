/*
 * Base for awards parsed from JSON, with a factory that picks the concrete award from the node's
 * type number. Each subclass names the key its amount comes from and supplies a description and an
 * icon path.
 */
using Braredex.Vikings.Server.API.Dictionary;

namespace DictionaryInfo
{
	public abstract class AwardBase
	{
		public abstract string GetLocalizedDescription();

		public abstract string GetIconPath();

		/// <summary>
		/// With null data, Type keeps its default and Value stays 0, which lets PowerAward set its
		/// amount itself.
		/// </summary>
		protected AwardBase(SimpleJson.JSONNode data, string valueName)
		{
			if (data != null)
			{
				// The type comes from "presentType" when that key exists, else from "type"; Create
				// applies the same rule.
				Type = (AwardType)data[data.ContainsKey("presentType") ? "presentType" : "type"].AsInt;
				if (!string.IsNullOrEmpty(valueName))
				{
					Value = data[valueName].AsFloat;
				}
			}
		}
		public AwardType Type { get; private set; }

		public float Value { get; protected set; }

		public static AwardBase Create(SimpleJson.JSONNode data)
		{
			switch ((AwardType)data[data.ContainsKey("presentType") ? "presentType" : "type"].AsInt)
			{
				case AwardType.Item:
					return new ItemAward(data);
				case AwardType.Material:
					return new MaterialAward(data);
				case AwardType.Money:
					return new MoneyAward(data);
				case AwardType.Resource:
					return new ResourceAward(data);
				case AwardType.Unit:
					return new UnitAward(data);
				case AwardType.Xp:
					return new XpAward(data);
				case AwardType.VipPoint:
					return new VipAward(data);
				// Unknown types give null, and callers such as LoginAward and QuestBase skip them.
				default:
					return null;
			}
		}
	}
}
