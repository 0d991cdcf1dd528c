/*
 * Hero xp award with its amount read from "xp", shown with the hero xp text and the xp icon.
 */
namespace DictionaryInfo
{
	public class XpAward : AwardBase
	{
		public XpAward(SimpleJson.JSONNode data) : base(data, "xp")
		{ }

		public override string GetLocalizedDescription()
		{
			return Language.RewardForBuildingsImprovement.HeroXp;
		}

		public override string GetIconPath()
		{
			return CoreBase.Game.Dictionary.ClientSettings.XpIconPath;
		}
	}
}
