/*
 * Hosts a ChestBlock as the only added child of the shaded empty dialog prefab.
 */
using Assets.Scripts.NGUIScripts.Dynamic.Dialogs.ChestPanel;

namespace Assets.Scripts.NGUIScripts.Dynamic.Panels.ChestPanel
{
	public class ChestPanel : DynamicDialog
	{
		public ChestPanel() : base("EmptyDialogWithShading")
		{}

		protected override void CreateControls()
		{
			base.CreateControls();

			AddChild(new ChestBlock());
		}
	}
}
