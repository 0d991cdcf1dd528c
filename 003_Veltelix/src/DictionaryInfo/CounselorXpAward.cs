/*
 * Xp award reading the same "xp" amount as XpAward but shown with counselor text and icon;
 * QuestBase adds one after each Xp present.
 */
namespace DictionaryInfo
{
	public class CounselorXpAward : XpAward
	{
		public CounselorXpAward(SimpleJson.JSONNode data) : base(data)
		{

		}

		public override string GetLocalizedDescription()
		{
			return Language.Advisor.ShamansExperienceQuests;
		}

		public override string GetIconPath()
		{
			return CoreBase.Game.Dictionary.ClientSettings.CounselorXpIconPath;
		}
	}
}
