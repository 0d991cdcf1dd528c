/*
 * Holds one material-class level of a stone: its icon and obtains from the materialQuality node,
 * plus shortcut prices.
 */
using SimpleJson;
using Braredex.Vikings.Server.API.Dictionary;

namespace DictionaryInfo
{
	public class StoneLevel
	{
		public StoneLevel(JSONNode data)
		{
			ClassType = (MaterialClassType)data["materialClass"].AsInt;
			Icon = data["materialQuality"]["icon"];

			Obtains = Obtains.Parse(data["materialQuality"], "obtainsContainer");

			// Time and prices are set only when both virtual and real obtains exist. ResourcePrice
			// is the first ResourcePrice in the virtual list, or null if there is none. The first
			// real price must be a MoneyPrice, or the cast throws.
			if (Obtains.Virtual != null && Obtains.Real != null)
			{
				Time = Obtains.Virtual.Time;
				ResourcePrice = (ResourcePrice)Obtains.Virtual.Prices.Find(ResourcePriceMatch);
				MoneyPrice = (MoneyPrice)Obtains.Real.Prices[0];
			}
		}

		public ResourcePrice ResourcePrice { get; private set; }

		public MoneyPrice MoneyPrice { get; private set; }

		public float Time { get; private set; }

		public string Icon { get; private set; }
		public Obtains Obtains { get; private set; }
		public MaterialClassType ClassType { get; private set; }

		private bool ResourcePriceMatch(PriceBase p)
		{
			return p is ResourcePrice;
		}
	}
}
