/*
 * Dialog of 559 by 490 whose caption text comes from the panel data key "caption" and shows a
 * close button. Its body is resolved through IoC in the overridable AddContent.
 */
using UnityEngine;

public class CityRelocationConditionsDialog : DynamicDialog
{
	public CityRelocationConditionsDialog()
		: this(559, 490)
	{
	}

	protected CityRelocationConditionsDialog(int w, int h)
		: base("EmptyDialogWithShading", new Point(w, h))
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		DialogCaptionControl child = new DialogCaptionControl(null, null, 603)
		{
			Text = base.Data.Get<string>("caption"),
			CloseButtonVisible = true
		};
		AddChild(child);
		AddContent();
	}

	protected virtual void AddContent()
	{
		AddChild(IoCSetup.Resolve<CityRelocationContent>());
	}
}
