/*
 * Statistic entry for effect-based bonuses of one effect bonus type, generic over the effect class
 * the filter inspects. AddValues forwards the type, filter, categories and running total to the
 * generic AddEffectsValues, which adds one row per matching bonus source.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Braredex.Vikings.Server.API.Effects;
using Data;

namespace Assets.Core.Scripts.NGUIScripts.Dynamic.Controls.BuildingPanel.Castle.Statistics.Values
{
    public class EffectValues<T> : Value where T : DictionaryInfo.Effect
    {
        #region Fields

        private readonly Braredex.Vikings.Server.API.Dictionary.EffectBonusType _effectBonusType;
        /// <summary>
        /// Passed unchanged to each DataHelper effect query.
        /// </summary>
        private readonly Predicate<T> _filter;
        /// <summary>
        /// Flags choosing which effect sources are queried; the default All leaves every source
        /// block in AddEffectsValues enabled.
        /// </summary>
        private readonly StatisicEffectCategories _categories;

        #endregion

        #region Ctors

        public EffectValues(Braredex.Vikings.Server.API.Dictionary.EffectBonusType effectBonusType, Predicate<T> filter, bool plus = true, StatisicEffectCategories categories = StatisicEffectCategories.All)
            : base(plus)
        {
            _effectBonusType = effectBonusType;
            _filter = filter;
            _categories = categories;
        }
        #endregion

        #region Methods

        public override double AddValues(UserCityStatisticHelper helper, DetailTownStatisticsGroup group, ValueInfo valueInfo, double headValue)
        {
            return helper.AddEffectsValues(_effectBonusType, _filter, group, valueInfo, headValue, Plus, _categories);
        }

        #endregion
    }
}
