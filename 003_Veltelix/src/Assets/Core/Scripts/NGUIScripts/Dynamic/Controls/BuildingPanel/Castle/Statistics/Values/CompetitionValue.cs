/*
 * Statistic entry for a competition bonus type. AddValues hands it to AddCompetitionValue, which
 * adds a row only when the bonus value is above zero.
 */
namespace Assets.Core.Scripts.NGUIScripts.Dynamic.Controls.BuildingPanel.Castle.Statistics.Values
{
    public class CompetitionValue : Value
    {
        #region Fields

        private readonly Braredex.Vikings.Server.API.BonusType _bonusType;

        #endregion

        #region Ctors

        public CompetitionValue(Braredex.Vikings.Server.API.BonusType bonusType, bool plus = true)
            : base(plus)
        {
            _bonusType = bonusType;
        }

        #endregion

        #region Methods

        public override double AddValues(UserCityStatisticHelper helper, DetailTownStatisticsGroup group, ValueInfo valueInfo, double headValue)
        {
            return helper.AddCompetitionValue(_bonusType, group, valueInfo, headValue, Plus);
        }

        #endregion

        /// <summary>
        /// Lets a bare BonusType be used where a CompetitionValue is expected, with plus left at
        /// true.
        /// </summary>
        public static implicit operator CompetitionValue(Braredex.Vikings.Server.API.BonusType bounusType)
        {
            return new CompetitionValue(bounusType);
        }
    }
}
