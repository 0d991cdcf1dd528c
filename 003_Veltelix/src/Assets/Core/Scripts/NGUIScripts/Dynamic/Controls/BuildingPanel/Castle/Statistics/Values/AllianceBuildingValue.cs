/*
 * Statistic entry for one alliance building bonus. It keeps the building type, the bonus type and
 * an optional caption. In AddValues it forwards them with the running head value to the helper's
 * alliance-building overload of AddBuildingValue and returns the total that comes back.
 */
using System.Collections.Generic;

namespace Assets.Core.Scripts.NGUIScripts.Dynamic.Controls.BuildingPanel.Castle.Statistics.Values
{
    public class AllianceBuildingValue : Value
    {
        #region Fields

        private readonly Braredex.Vikings.Server.API.Dictionary.AllianceBuildingType _buildingType;
        private readonly DictionaryInfo.BuildingBonusType _bonusType;
        private readonly string _caption;

        #endregion

        #region Ctors

        public AllianceBuildingValue(Braredex.Vikings.Server.API.Dictionary.AllianceBuildingType buildingType, DictionaryInfo.BuildingBonusType bonusType, string caption = null, bool plus = true)
            : base(plus)
        {
            _buildingType = buildingType;
            _bonusType = bonusType;
            _caption = caption;
        }

        #endregion

        #region Methods

        public override double AddValues(UserCityStatisticHelper helper, DetailTownStatisticsGroup group, ValueInfo valueInfo, double headValue)
        {
            // A null _caption falls back to the helper's alliance building caption; any caption
            // passed to the constructor replaces that default.
            return helper.AddBuildingValue(_buildingType, _bonusType, group, valueInfo, _caption ?? helper.GetBuildingCaption(_buildingType), headValue, Plus);
        }

        #endregion
    }
}
