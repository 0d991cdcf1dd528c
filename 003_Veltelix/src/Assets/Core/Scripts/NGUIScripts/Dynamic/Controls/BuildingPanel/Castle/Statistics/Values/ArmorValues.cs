/*
 * Statistic entry that adds one row per bonus-giving hero armor of a character type, by delegating
 * to AddArmorValues with the running total.
 */
using Braredex.Vikings.Server.API.Dictionary;

namespace Assets.Core.Scripts.NGUIScripts.Dynamic.Controls.BuildingPanel.Castle.Statistics.Values
{
    public class ArmorValues : Value
    {
        #region Fields

        private readonly CharacterType _characterType;

        #endregion

        #region Ctors

        public ArmorValues(CharacterType characterType, bool plus = true)
            : base(plus)
        {
            _characterType = characterType;
        }

        #endregion

        #region Methods

        public override double AddValues(UserCityStatisticHelper helper, DetailTownStatisticsGroup group, ValueInfo valueInfo, double headValue)
        {
            return helper.AddArmorValues(_characterType, group, valueInfo, headValue, Plus);
        }

        #endregion

        /// <summary>
        /// Lets a bare CharacterType be used where an ArmorValues is expected, with plus left at
        /// true.
        /// </summary>
        public static implicit operator ArmorValues(CharacterType characterType)
        {
            return new ArmorValues(characterType);
        }
    }
}
