/*
 * Statistic entry for an alliance city boost: AddValues hands BoostType, the group and the running
 * total to AddAllianceCityValue and returns the updated total.
 */
using System.Collections.Generic;

namespace Assets.Core.Scripts.NGUIScripts.Dynamic.Controls.BuildingPanel.Castle.Statistics.Values
{
    public class AllianceCityValue : BoostValue
    {
        #region Ctors

        public AllianceCityValue(Braredex.Vikings.Server.API.Dictionary.BoostType boostType, bool plus = true)
            : base(boostType, plus)
        {
        }
        #endregion

        #region Methods

        public override double AddValues(UserCityStatisticHelper helper, DetailTownStatisticsGroup group, ValueInfo valueInfo, double headValue)
        {
            return helper.AddAllianceCityValue(BoostType, group, valueInfo, headValue, Plus);
        }



        #endregion
    }
}
