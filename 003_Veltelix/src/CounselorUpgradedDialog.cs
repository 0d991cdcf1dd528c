/*
 * Reads "counselorData" from Data and adds a CounselorUpgradedContent for it, resolved through
 * IoCSetup, without a caption.
 */
using UnityEngine;


public class CounselorUpgradedDialog : DynamicDialog
{
	public CounselorUpgradedDialog(string prefabName = "EmptyDialogWithShading")
		: base(prefabName)
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		
		var counselorData = Data.Get<Data.CounselorData>("counselorData");

		AddChild(IoCSetup.Resolve<CounselorUpgradedContent>(counselorData));
	}
}
