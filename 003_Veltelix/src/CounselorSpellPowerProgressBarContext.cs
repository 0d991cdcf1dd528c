/*
 * Spell power bar that subscribes to the counselor manager's spell-power change event in its
 * constructor; Clean removes that subscription. UpdateData and the event both refill the bar, and
 * the event does so only for the same data object. A click opens the spell-power items when buying
 * is allowed, and otherwise opens the hero energy alert with a counselor provider.
 */
using Braredex.Vikings.Server.API.Dictionary;

public class CounselorSpellPowerProgressBarContext : CounselorInfoProgressBarContext
{
	public CounselorSpellPowerProgressBarContext(DictionaryInfo.Counselor counselor) : base(counselor)
	{
		CoreBase.Game.CounselorManager.CounselorSpellPowerChanged += CounselorSpellPowerChangedHandler;
	}

	public override void Clean()
	{
		base.Clean();
		
		CoreBase.Game.CounselorManager.CounselorSpellPowerChanged -= CounselorSpellPowerChangedHandler;
	}

	public override void UpdateData(Data.CounselorData counselorData)
	{
		base.UpdateData(counselorData);
		
		FillValues();
	}
	
	private void CounselorSpellPowerChangedHandler(Data.CounselorData data)
	{
		// Reference comparison: only events for the very data object shown here refresh the bar.
		if (_counselorData != data)
			return;
		
		FillValues();
	}
	
	private void FillValues()
	{
		if (_counselorData == null)
			return;
		
		// For example, 40 power out of a current max of 80 gives 0.5.
		ProgressValue = (float) _counselorData.SpellPower / _counselorData.SpellPowerMax;
			
		CurrentValueText = Helper.FormatNumberWithSeparator(_counselorData.SpellPower);

		float maxPower = CoreBase.Game.Dictionary.Commons[CommonConstants.COUNSELOR_SPELL_POWER_MAX].Value;

		// At the global cap from the common constants, the max label replaces the number.
		if (_counselorData.SpellPower == maxPower)
			MaxValueText = Language.Common.Max;
		else
			MaxValueText = Helper.FormatNumberWithSeparator(_counselorData.SpellPowerMax);
	}
	
	protected override void ClickHandler()
	{
		if (_counselorData == null)
			return;
		
		if (DataHelper.IsEnableBuyCounselorSpellPower(_counselorData))
		{
			PanelManager.ShowCounselorSpellPowerItems(_counselorData);
		}
		else
		{
			PanelData panelData = new PanelData();
			panelData.HumanProvider = CounselorDataProvider.Create(_counselorData);
			PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<HeroFillEnergyAlertDialog>(), panelData);
		}
		
		SoundManager.Instance.PlaySoundByName("click_base", string.Empty);
	}
}
