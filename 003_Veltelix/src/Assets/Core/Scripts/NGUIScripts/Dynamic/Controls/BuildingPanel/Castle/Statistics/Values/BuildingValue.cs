/*
 * Statistic entry for one city building bonus. It keeps the building type, the bonus type and an
 * optional caption. In AddValues it calls the city-building overload of AddBuildingValue, which
 * looks up the bonus for the panel's city and adds a row only when that bonus is above zero.
 */
namespace Assets.Core.Scripts.NGUIScripts.Dynamic.Controls.BuildingPanel.Castle.Statistics.Values
{
    public class BuildingValue : Value
    {
        #region Fields

        private readonly DictionaryInfo.BuildingType _buildingType;
        private readonly DictionaryInfo.BuildingBonusType _bonusType;
        private readonly string _caption;

        #endregion

        #region Ctors

        public BuildingValue(DictionaryInfo.BuildingType buildingType, DictionaryInfo.BuildingBonusType bonusType, string caption = null, bool plus = true)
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
            // A null _caption falls back to the helper's default building caption; the
            // caption-taking overload is always the one called.
            return helper.AddBuildingValue(_buildingType, _bonusType, group, valueInfo, _caption ?? helper.GetBuildingCaption(_buildingType),  headValue, Plus);
        }

        #endregion
    }
}
