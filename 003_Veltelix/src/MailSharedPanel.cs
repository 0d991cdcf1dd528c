/*
 * Builds a captioned panel that adds a resolved report mail dialog to the control
 * AddDialogBackground returns, by default the panel itself.
 */
using Data;
using UnityEngine;

public class MailSharedPanel : CaptionPanel
{
	protected override void CreateControls()
	{
		base.CreateControls();
		DynamicControl dynamicControl = AddDialogBackground();
		dynamicControl.AddChild<ReportMailDialog>(IoCSetup.Resolve<ReportMailDialog>()).UpdateMail();
	}

	protected virtual DynamicControl AddDialogBackground()
	{
		return this;
	}
}
