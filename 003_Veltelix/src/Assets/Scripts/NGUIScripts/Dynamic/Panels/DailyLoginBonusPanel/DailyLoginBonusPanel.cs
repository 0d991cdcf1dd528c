namespace Assets.Scripts.NGUIScripts.Dynamic.Panels.DailyLoginBonusPanel
{
	/// <summary>
	/// Daily Login Bonus panel.
	/// </summary>
    public class DailyLoginBonusPanel : DynamicDialog
    {
        #region Constructor.

		/// <summary>
		/// Creates a new instance of the <see cref="DailyLoginBonusPanel"/>.
		/// </summary>
        public DailyLoginBonusPanel()
            : base("EmptyDialogWithShading")
        {
        }

        #endregion Constructor.

		#region Methods.

		/// <summary>
		/// The block is added at index -1, a value passed on to AddChild.
		/// </summary>
		protected override void CreateControls()
		{
			base.CreateControls();

			// The shaded empty dialog acts only as a frame; all content and the claim button live
			// in the block.
			AddChild(new DailyLoginBonusBlock(), -1);
		}

		#endregion Methods.
	}
}
