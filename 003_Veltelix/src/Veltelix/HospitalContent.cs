/*
 * Hospital content built on the HospitalBackgroundBlock prefab path. It fills the base hooks with
 * a top border spacer, a gap, a bottom gap and no scroll spacing.
 */
namespace Veltelix
{
    public class HospitalContent : global::HospitalContent
    {
		#region Constructors

        public HospitalContent() : base("BuildingsPanel/Hospital/HospitalBackgroundBlock")
        {
        }
		
        #endregion

		#region Methods

        protected override void AddTopBorder()
		{
            AddChild(new VBorderSpacingControl(14));
		}

        protected override void AddSpacing()
		{
            AddChild(new SpacingControl(0, 7));
		}

        protected override void AddBottomBorder()
		{
            AddChild(new SpacingControl(0, 14));
		}

        protected override void AddScrollSpacing(DynamicControl layout)
        {
        }
		#endregion
	}
}
