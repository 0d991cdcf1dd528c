/*
 * Experience bar for a counselor. After the base stores the data, it builds a data provider and
 * shows either a full bar with the maximum label or current over max experience. A click opens the
 * max-level dialog, or the experience item list with a validator built from the provider.
 */
using DictionaryInfo;

public class CounselorExpProgressBarContext : CounselorInfoProgressBarContext
{
	public CounselorExpProgressBarContext(Counselor counselor) : base(counselor)
	{
	}
	
	public HumanDataProvider HumanProvider { get; protected set; }
	
	public override void UpdateData(Data.CounselorData counselorData)
	{
		base.UpdateData(counselorData);
		
		if (_counselorData == null)
			return;
		
		// Kept so that ClickHandler can read IsMaxLevel from it.
		HumanProvider = CounselorDataProvider.Create(_counselorData);

		if (HumanProvider.IsMaxLevel)
		{
			ProgressValue = 1;
			
			CurrentValueText = Language.Common.Maximum;
			MaxValueText = string.Empty;
		}
		else
		{
			// Fraction of the level filled; for example, 300 of 1200 XP gives 0.25.
			ProgressValue = (float) _counselorData.Xp / HumanProvider.MaxXp;
			
			CurrentValueText = Helper.FormatNumberWithSeparator(_counselorData.Xp);
			MaxValueText = Helper.FormatNumberWithSeparator(HumanProvider.MaxXp);
		}
	}
	
	protected override void ClickHandler()
	{
		if (_counselorData == null)
			return;
		
		if (HumanProvider.IsMaxLevel)
			PanelManager.OpenCounselorMaxLevelReachedDialog(_counselorData);
		else
			PanelManager.ShowCounselorXpItems(_counselorData, new CounselorExpItemsActionValidator(HumanProvider));
		
		SoundManager.Instance.PlaySoundByName("click_base", string.Empty);
	}
}
