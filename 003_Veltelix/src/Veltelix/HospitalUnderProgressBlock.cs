/*
 * Hospital under-progress block that takes its recovering warriors and recovery queue colors from
 * the cost-of-recovery and selected-units tags in HospitalHealBlockConst.
 */
namespace Veltelix
{
    public class HospitalUnderProgressBlock : global::HospitalUnderProgressBlock
    {
        #region Constructors

        public HospitalUnderProgressBlock()
        {
        }

        #endregion

        protected override string GetRecoveringWarriorsColor()
        {
            return HospitalHealBlockConst.CostOfRecoveryColor;
        }

        protected override string GetRecoveryQueueColor()
        {
            return HospitalHealBlockConst.SelectedUnitsColor;
        }
    }
}
