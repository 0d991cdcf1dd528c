/*
 * Price in money using only the base type and value, printed as "Money" followed by the amount.
 */
namespace DictionaryInfo
{
	public sealed class MoneyPrice : PriceBase
	{
		public MoneyPrice(SimpleJson.JSONNode data) : base(data)
		{}

		public override string ToString()
		{
			return string.Format("Money {0}", Value);
		}
	}
}
