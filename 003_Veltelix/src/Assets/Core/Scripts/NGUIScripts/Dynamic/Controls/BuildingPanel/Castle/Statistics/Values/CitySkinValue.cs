/*
 * Statistic entry for the current city's skin boost: AddValues forwards BoostType and the running
 * total to AddCitySkinValue and returns its result.
 */
using System.Collections.Generic;

namespace Assets.Core.Scripts.NGUIScripts.Dynamic.Controls.BuildingPanel.Castle.Statistics.Values
{
    public class CitySkinValue : BoostValue
    {
        #region Ctors

        public CitySkinValue(Braredex.Vikings.Server.API.Dictionary.BoostType boostType, bool plus = true)
            : base(boostType, plus)
        {
        }

        #endregion

        #region Methods

        public override double AddValues(UserCityStatisticHelper helper, DetailTownStatisticsGroup group, ValueInfo valueInfo, double headValue)
        {
            return helper.AddCitySkinValue(BoostType, group, valueInfo, headValue, Plus);
        }

        #endregion
    }
}
