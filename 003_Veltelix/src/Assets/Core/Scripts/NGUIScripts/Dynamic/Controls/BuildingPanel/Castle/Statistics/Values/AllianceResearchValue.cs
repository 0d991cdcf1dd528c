/*
 * Statistic entry for one alliance research bonus. AddValues always calls the caption-taking
 * overload of AddAllianceResearchValue and passes the running head value through.
 */
using System.Collections.Generic;

namespace Assets.Core.Scripts.NGUIScripts.Dynamic.Controls.BuildingPanel.Castle.Statistics.Values
{
    public class AllianceResearchValue : Value
    {
        #region Fields

        private readonly Braredex.Vikings.Server.API.Dictionary.AllianceResearchType _researchType;
        private readonly string _caption;

        #endregion

        #region Ctors

        public AllianceResearchValue(Braredex.Vikings.Server.API.Dictionary.AllianceResearchType researchType, string caption = null, bool plus = true)
            : base(plus)
        {
            _researchType = researchType;
            _caption = caption;
        }
        #endregion

        #region Methods

        public override double AddValues(UserCityStatisticHelper helper, DetailTownStatisticsGroup group, ValueInfo valueInfo, double headValue)
        {
            // With no caption given, this builds the same default text as the helper's
            // caption-less overload; Research_Name is indexed by the enum's integer value.
            return helper.AddAllianceResearchValue(_researchType, group, valueInfo, _caption ?? string.Format(Language.NewStrongholdStatistics.Stronghold, Language.ClanCity.Research_Name[(int) _researchType].Value),
                headValue, Plus);
        }

        #endregion
    }
}
