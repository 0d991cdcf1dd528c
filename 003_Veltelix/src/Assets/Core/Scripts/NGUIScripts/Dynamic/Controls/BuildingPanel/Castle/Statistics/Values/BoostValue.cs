/*
 * Abstract base for statistic entries keyed by a single boost type, which AllianceCityValue,
 * CitySkinValue and DignityValue read in AddValues.
 */
using System.Collections.Generic;

namespace Assets.Core.Scripts.NGUIScripts.Dynamic.Controls.BuildingPanel.Castle.Statistics.Values
{
    public abstract class BoostValue : Value
    {
        #region Fields

        protected readonly Braredex.Vikings.Server.API.Dictionary.BoostType BoostType;

        #endregion

        #region Ctors

        protected BoostValue(Braredex.Vikings.Server.API.Dictionary.BoostType boostType, bool plus = true)
            : base(plus)
        {
            BoostType = boostType;
        }

        #endregion
    }
}
