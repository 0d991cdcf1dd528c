namespace Assets.Scripts.NGUIScripts.Dynamic.Panels.MaterialInfoPanel
{
	using Braredex.Vikings.Server.API.Dictionary;
	
	/// <summary>
	/// MaterialInfoBlock class.
	/// </summary>
	public class MaterialInfoBlock : DynamicControl
	{
		#region Constructor.

		/// <summary>
		/// Initializes a new instance of the <see cref="MaterialInfoBlock"/>.
		/// </summary>
		public MaterialInfoBlock() : base("BuildingsPanel/Blacksmith/Craft/CraftMaterialInfo")
		{
		}
		#endregion

		#region Methods.

		/// <summary>
		/// Close button click.
		/// </summary>
		public void CloseClick()
		{
			PanelManager.Back();
		}

		/// <summary>
		/// Buy button click.
		/// </summary>
		public void BuyClick()
		{
			// Opens the shop on material bundles; -1 is passed as the second argument.
			PanelManager.OpenItemShop(ItemType.CraftMaterialsBundle, -1);
		}

		#endregion
	}
}
