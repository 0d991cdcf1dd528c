/*
 * After the base controls are built, appends a counselor's quality to the troop name when a human
 * data provider is present, using that quality's color tag and localized label.
 */
using Braredex.Vikings.Server.API.Counselor;
using Braredex.Vikings.Server.API.Dictionary;
using Data;

namespace Veltelix
{
	public class AssaultPartyUnitInfo : global::AssaultPartyUnitInfo
	{
		public AssaultPartyUnitInfo(BattleUnitData unitData = null, PanelType type = PanelType.Warrior, HumanDataProvider provider = null, string prefabName = "Assault/AssaultMemberInfoTroops")
			: base(unitData, type, provider, prefabName) { }

		protected override void CreateControls()
		{
			base.CreateControls();
			if (_humanProvider != null)
			{
			    // CounselorQuality.None keeps the base name. Any other quality's integer value
			    // indexes AdvisorQuality, giving the hero name, a space, the color tag, the label
			    // in parentheses, then [-].
			    if (_humanProvider.Quality != CounselorQuality.None)
			    {
			        QualityColor = DataHelper.GetCounselorQualityColor(_humanProvider.Quality);
			        QualityText = Language.Advisor.AdvisorQuality[(int)_humanProvider.Quality];
			        TroopsName = string.Format("{0} {1}({2})[-]", GetHeroName(), QualityColor, QualityText);
			    }
			}
		}
	}
}
