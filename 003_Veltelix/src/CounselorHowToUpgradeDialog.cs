/*
 * Reads the "counselorData" entry from Data and shows a 570-wide caption above a
 * CounselorHowToUpgradeContent built for that data.
 */
using UnityEngine;


public class CounselorHowToUpgradeDialog : DynamicDialog
{
	public CounselorHowToUpgradeDialog(string prefabName = "EmptyDialogWithShading"): base(prefabName)
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		var counselorData = Data.Get<Data.CounselorData>("counselorData");

		AddChild(new DialogCaptionControl(Language.Advisor.ShamanInitiationStage_Caption, null, 570));
		AddChild(IoCSetup.Resolve<CounselorHowToUpgradeContent>(counselorData));
	}
}
