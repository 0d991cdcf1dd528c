namespace Assets.Scripts.NGUIScripts.Dynamic.Panels.MaterialInfoPanel
{
	/// <summary>
	/// MaterialInfoPanel class.
	/// </summary>
	public class MaterialInfoPanel : DynamicDialog
	{
		#region Fields.

		private DialogCaptionControl _caption;

		#endregion Fields.

		#region Constructor.

		/// <summary>
		/// Initializes a new instance of the <see cref="MaterialInfoPanel"/>.
		/// </summary>
		public MaterialInfoPanel()
			: base("EmptyDialogWithShading")
		{
		}

		#endregion Constructor.

		#region Methods.

		/// <summary>
		/// Default size.
		/// </summary>
		public override Point PreferableSize
		{
			get
			{
				return new Point(590, 600);
			}
		}

		/// <summary>
		/// The caption is added before the background so that it sits above the content.
		/// </summary>
		protected override void CreateControls()
		{
			base.CreateControls();

			this._caption = new DialogCaptionControl(Language.Forge_Dialog.NotEnoughMaterials);
			AddChild(this._caption);

			this.AddChild(new MaterialInfoBackground());
		}

		#endregion Methods.
	}
}
