using EZData;

/// <summary>
/// Says that the hero's or counselor's energy (Data.HumanProvider) is full; the game's version sets
/// the texts and the energy shown.
/// </summary>
public class HeroFillEnergyAlertContent : DynamicControl
{
	private readonly Property<string> _privateFirstTextProperty = new Property<string>();
	private readonly Property<string> _privateNoCaptionProperty = new Property<string>();
	private readonly Property<string> _privateEnergyValueProperty = new Property<string>();

	public HeroFillEnergyAlertContent()
		: base("Hero/HeroFillEnergyAlertContent")
	{
	}

	public HumanDataProvider HumanProvider { get; private set; }

	public Property<string> FirstTextProperty { get { return _privateFirstTextProperty; } }
	public string FirstText { get { return FirstTextProperty.GetValue(); } set { FirstTextProperty.SetValue(value); } }

	public Property<string> NoCaptionProperty { get { return _privateNoCaptionProperty; } }
	public string NoCaption { get { return NoCaptionProperty.GetValue(); } set { NoCaptionProperty.SetValue(value); } }

	public Property<string> EnergyValueProperty { get { return _privateEnergyValueProperty; } }
	public string EnergyValue { get { return EnergyValueProperty.GetValue(); } set { EnergyValueProperty.SetValue(value); } }

	public void NoClick()
	{
		PanelManager.Back();
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		IsFlexibleHeight = IsFlexibleWidth = true;
		// Opened from the hero's own item list without a provider, the alert is about the hero.
		HumanProvider = Data != null && Data.HumanProvider != null ? Data.HumanProvider : UserHeroDataProvider.Instance;
		SetupTexts();
	}

	protected virtual void SetupTexts()
	{
		FirstText = HumanProvider.TextProvider.EnergyAlertText1;
		NoCaption = Language.Common.Close;
		EnergyValue = Helper.FormatNumberWithSeparator(HumanProvider.SpellPower);
	}
}
