/*
 * Statistic entry for the user's dignity boost: AddValues passes BoostType and the running total
 * to AddDignityValue and returns the updated total.
 */
using System.Collections.Generic;

namespace Assets.Core.Scripts.NGUIScripts.Dynamic.Controls.BuildingPanel.Castle.Statistics.Values
{
    public class DignityValue : BoostValue
    {
        #region Ctors

        public DignityValue(Braredex.Vikings.Server.API.Dictionary.BoostType boostType, bool plus = true)
            : base(boostType, plus)
        {
        }

        #endregion

        #region Methods

        public override double AddValues(UserCityStatisticHelper helper, DetailTownStatisticsGroup group, ValueInfo valueInfo, double headValue)
        {
            return helper.AddDignityValue(BoostType, group, valueInfo, headValue, Plus);
        }



        #endregion
    }
}
