/*
 * Reads the "counselorId" int from Data and shows a 570-wide caption above the matching
 * CounselorHowToObtainContent resolved through IoCSetup.
 */
using UnityEngine;


public class CounselorHowToObtainDialog : DynamicDialog
{
	public CounselorHowToObtainDialog(string prefabName = "EmptyDialogWithShading"): base(prefabName)
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		var counselorId = Data.Get<int>("counselorId");

		AddChild(new DialogCaptionControl(Language.Advisor.NeedAdvisorCaption, null, 570));
		AddChild(IoCSetup.Resolve<CounselorHowToObtainContent>(counselorId));
	}
}
