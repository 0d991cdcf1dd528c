namespace Assets.Scripts.NGUIScripts.Dynamic.Panels.MaterialInfoPanel
{
	/// <summary>
	/// MaterialInfoBackground class.
	/// </summary>
	public class MaterialInfoBackground : DynamicControl
	{
		#region Properties.

		/// <summary>
		/// Default content size.
		/// </summary>
		public override Point PreferableSize
		{
			get
			{
				return new Point(570, 574);
			}
		}

		#endregion

		#region Constructor.

		/// <summary>
		/// Initializes a new instance of the <see cref="MaterialInfoBackground"/>.
		/// </summary>
		public MaterialInfoBackground() : base("EmptyControlWithBackgroundAndBorder")
		{
		}

		#endregion

		#region Methods.

		/// <summary>
		/// A 5-unit spacer sits above the info block inside the bordered background.
		/// </summary>
		protected override void CreateControls()
		{
			base.CreateControls();
			// The children are stacked in this order, so the spacer stays above the info block.
			this.AddChild(new VBorderSpacingControl(5));
			this.AddChild(new MaterialInfoBlock());
		}

		#endregion
	}
}
