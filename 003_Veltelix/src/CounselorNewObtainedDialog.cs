/*
 * Reads "counselorId" from Data and adds the resolved CounselorNewObtainedContent for it, with no
 * caption.
 */
using UnityEngine;


public class CounselorNewObtainedDialog : DynamicDialog
{
	public CounselorNewObtainedDialog(string prefabName = "EmptyDialogWithShading"): base(prefabName)
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		var counselorId = Data.Get<int>("counselorId");

		AddChild(IoCSetup.Resolve<CounselorNewObtainedContent>(counselorId));
	}
}
