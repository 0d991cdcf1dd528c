/*
 * Lists three localized "how to obtain" texts as CounselorHowToObtainItem rows with a 16 spacer
 * between neighbours, and goes back through PanelManager on close.
 */
using System.Collections.Generic;
using UnityEngine;


public class CounselorHowToObtainContent : DynamicControl
{
	private DictionaryInfo.Counselor _counselor;

	/// <summary>
	/// Points ContentTransform at the instance's child named "Content"; Find returns null if the
	/// prefab lacks it.
	/// </summary>
	public override Transform ContentTransform { get { return Instance.transform.Find("Content"); } }

	public CounselorHowToObtainContent(int counselorId)
		: base(@"Counselor/CounselorHowToObtainContent")
	{
		_counselor = CoreBase.Game.Dictionary.Counselors[counselorId];
	}

	public void CloseClick()
	{
		PanelManager.Back();
	}
	protected override void CreateControls()
	{
		base.CreateControls();

		var texts = new List<string>
		{
			Language.Advisor.NeedAdvisor_Way_Text1,
			Language.Advisor.NeedAdvisor_Way_Text2,
			Language.Advisor.NeedaAdvisor_Text,
		};
		for (int i = 0, length = texts.Count; i < length; i++)
		{
			// Spacers go only between rows: three texts give row, spacer, row, spacer, row.
			if (i > 0)
				AddItemsSpacing();
			AddChild(IoCSetup.Resolve<CounselorHowToObtainItem>(texts[i]));
		}
	}

	protected virtual void AddItemsSpacing()
	{
		AddChild(new VBorderSpacingControl(16));
	}
}
