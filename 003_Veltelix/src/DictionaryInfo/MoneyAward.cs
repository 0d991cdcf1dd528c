/*
 * Gold award whose amount is read from the "money" key, shown with the common gold text and the
 * money icon.
 */
namespace DictionaryInfo
{
	public class MoneyAward : AwardBase
	{
		public MoneyAward(SimpleJson.JSONNode data) : base(data, "money")
		{
		}

		public override string GetLocalizedDescription()
		{
			return Language.Common.Gold;
		}

		public override string GetIconPath()
		{
			return CoreBase.Game.Dictionary.ClientSettings.MoneyIconPath;
		}
	}
}
