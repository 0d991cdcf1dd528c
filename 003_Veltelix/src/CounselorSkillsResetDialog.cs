/*
 * A compact dialog with a caption and, inside an alert background, the counselor skill reset
 * content; both are registered with AddCompactControl using the control that AddChild returns.
 */
using UnityEngine;


public class CounselorSkillsResetDialog : CompactDialog
{

	public CounselorSkillsResetDialog(string prefabName = "EmptyDialogWithShading") : base(prefabName)
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();

		AddCompactControl(AddChild(new DialogCaptionControl(Language.Advisor.ResetSkills_Caption, null, 570)));
		var bgControl = AddChild(new AlertBackgroundControl());
		AddCompactControl(bgControl.AddChild(IoCSetup.Resolve<CounselorSkillsResetContent>()));
	}
}
