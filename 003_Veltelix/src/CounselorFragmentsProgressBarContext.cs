/*
 * Fragment bar for obtaining or upgrading a counselor. UpdateData reads this counselor's obtain
 * info from the counselor manager and shows collected over required fragments, or question marks
 * when no price item is set. When a price item exists, a click adds an unowned counselor once
 * enough fragments are collected, upgrades an owned one that is below max quality, or otherwise
 * opens the matching info or max-quality dialog.
 */
using DictionaryInfo;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;

public class CounselorFragmentsProgressBarContext : CounselorInfoProgressBarContext
{
	protected CounselorManager.CounselorObtainInfo _obtainInfo;
	
	private readonly Property<bool> _privateIsItemsFullProperty = new Property<bool>();
	
	public CounselorFragmentsProgressBarContext(Counselor counselor) : base(counselor)
	{
	}
	
	public Property<bool> IsItemsFullProperty
	{
		get
		{
			return _privateIsItemsFullProperty;
		}
	}
	
	public bool IsItemsFull
	{
		get
		{
			return IsItemsFullProperty.GetValue();
		}
		set
		{
			IsItemsFullProperty.SetValue(value);
		}
	}
	
	public override void UpdateData(Data.CounselorData counselorData)
	{
		base.UpdateData(counselorData);
		
		// Unlike the base, this bar stays visible even when the counselor is not owned and the
		// data is null.
		Visible = true;
		
		_obtainInfo = CoreBase.Game.CounselorManager.CounselorsObtainInfo[_counselor.Id];
		
		IsItemsFull = _obtainInfo.CanObtain;
		
		if (_obtainInfo.PriceItemId > 0)
		{
			// For example, 30 of 120 fragments gives 0.25.
			ProgressValue = ((float)_obtainInfo.ObtainedCount)/_obtainInfo.CountToObtain;
			CurrentValueText = Helper.FormatNumberWithSeparator(_obtainInfo.ObtainedCount);
			MaxValueText = Helper.FormatNumberWithSeparator(_obtainInfo.CountToObtain);
		}
		else
		{
			ProgressValue = 0;
			CurrentValueText = MaxValueText = "?";
		}
	}
	
	protected override void ClickHandler()
	{
		if (_obtainInfo == null || _obtainInfo.PriceItemId <= 0)
			return;
		
		// Enough fragments when the collected count reaches the required count, for example 50 of
		// 50.
		bool canBuy = _obtainInfo.ObtainedCount >= _obtainInfo.CountToObtain;
		
		if (_counselorData == null)
		{
			if (canBuy)
				CoreBase.Server.Counselor.AddCounselor(CoreBase.Game.User.CurrentCityId, _counselor.Id, ObtainType.Fragments);
			else
				PanelManager.OpenCounselorObtainInfoDialog(_counselor.Id);
		}
		else
		{
			bool isMaxQuality = _counselorData.Quality == _counselor.MaxQuality;
			
			if (isMaxQuality)
				PanelManager.OpenCounselorMaxQualityReachedDialog(_counselorData);
			else if (canBuy)
				CoreBase.Server.Counselor.UpgradeCounselor(CoreBase.Game.User.CurrentCityId, _counselor.Id, ObtainType.Fragments);
			else
				PanelManager.OpenCounselorUpgradeInfoDialog(_counselorData);
		}
		
		SoundManager.Instance.PlaySoundByName("click_base", false);
	}
}
