using UnityEngine;

/// <summary>
/// Dialog that informs player when he tries to put counselor on place, but reaches current
/// max quality found of counselor's passive skills level
/// </summary>
public class CounselorMaxLevelReachedDialog : DynamicDialog
{
	public CounselorMaxLevelReachedDialog() : base(@"EmptyDialogWithShading", new Point(568, 545))
    {
    }
	
	protected override void CreateControls()
	{
		base.CreateControls();

		AddChild(new DialogCaptionControl(null, null, 570)
		{
			Text = Language.Message.Attention,
			CloseButtonVisible = true,
		});
		
		var counselorData = Data.Get<Data.CounselorData>("counselorData");

		var counselor = CoreBase.Game.Dictionary.Counselors[counselorData.Id];
		CounselorMaxLevelReachedBaseContent content = null;
		// Below the maximum quality, the content shows the next quality. At the maximum, a content
		// without a next step is shown.
		if (counselorData.Quality < counselor.MaxQuality)
		{
			content = IoCSetup.Resolve<CounselorMaxLevelReachedContent>(counselor, counselorData);
		}
		else
		{
			content = IoCSetup.Resolve<CounselorMaxLevelReachedMaxQualityContent>(counselor, counselorData);
		}
		AddChild(content);
	}
}
