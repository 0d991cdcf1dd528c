/*
 * After the base update, formats the base's _selectedUnitsNumber and the capacity argument with
 * number separators for the selected and total texts.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;

namespace Veltelix
{
    public class HospitalResurrectBlock : global::HospitalResurrectBlock
    {
        #region Constructors
        
        public HospitalResurrectBlock()
        {
        }

        #endregion
        #region Methods

        public override void UpdateBlock(Dictionary<UnitId, long> units, long capacity)
        {
            base.UpdateBlock(units, capacity);
            SelectedUnitsText = Helper.FormatNumberWithSeparator(_selectedUnitsNumber);
            TotalUnitsText = Helper.FormatNumberWithSeparator(capacity);
        }
        #endregion
    }
}
