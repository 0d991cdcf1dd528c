/*
 * Dialog that hosts the daily-bonus chest block under an optional caption and tells the common GUI
 * to close the chest when cleaned.
 */
using UnityEngine;

public class ChestPanel : DynamicDialog
{
	public ChestPanel()
		: this("EmptyDialogWithShading")
	{
	}

	protected ChestPanel(string prefabName)
		: base(prefabName)
	{
	}

	protected virtual void AddCaption()
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		AddCaption();
		AddChild(IoCSetup.Resolve<ChestBlock>());
	}

	public override void Clean()
	{
		base.Clean();
		Ngui.gui.Common.CloseChest();
	}
}
