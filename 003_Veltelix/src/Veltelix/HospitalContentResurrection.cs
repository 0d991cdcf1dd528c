/*
 * Resurrection variant of the hospital content on the same background prefab path, with a top
 * border, a separator gap, a bottom gap and an empty scroll separator.
 */
namespace Veltelix
{
	public class HospitalContentResurrection : global::HospitalContentResurrection
	{
		#region Constructors
		
		public HospitalContentResurrection() : base("BuildingsPanel/Hospital/HospitalBackgroundBlock")
		{
		}
		
		#endregion

		#region Methods
		protected override void AddTopBorder()
		{
			AddChild(new VBorderSpacingControl(14));
		}

		protected override void AddSeparator()
		{
			AddChild(new SpacingControl(0, 7));
		}

		protected override void AddBottomBorder()
		{
			AddChild(new SpacingControl(0, 14));
		}

		protected override void AddScrollSeparator(DynamicControl layout)
		{
		}
		#endregion
	}
}
