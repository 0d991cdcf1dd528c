/*
 * After the base update, formats both counts with number separators. The total shown is Capacity,
 * not the totalUnits argument.
 */
namespace Veltelix
{
	public class HospitalCapacityBlock : global::HospitalCapacityBlock
	{
		#region Constructors
		
		public HospitalCapacityBlock()
		{
		}

		#endregion

		public override void UpdateBlock(long selectedUnits, long totalUnits)
		{
			base.UpdateBlock(selectedUnits, totalUnits);

			SelectedUnitsText = Helper.FormatNumberWithSeparator(selectedUnits);
			TotalUnitsText = Helper.FormatNumberWithSeparator(Capacity);
		}
	}
}
