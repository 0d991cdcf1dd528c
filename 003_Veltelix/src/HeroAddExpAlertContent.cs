using EZData;

/// <summary>
/// Says that the hero (Data.HumanProvider) takes no more experience; the game's version sets the
/// texts.
/// </summary>
public class HeroAddExpAlertContent : DynamicControl
{
	private readonly Property<string> _privateFirstTextProperty = new Property<string>();
	private readonly Property<string> _privateNoCaptionProperty = new Property<string>();

	public HeroAddExpAlertContent()
		: base("Hero/HeroAddExpAlertContent")
	{
	}

	public HumanDataProvider HumanProvider { get; private set; }

	public Property<string> FirstTextProperty { get { return _privateFirstTextProperty; } }
	public string FirstText { get { return FirstTextProperty.GetValue(); } set { FirstTextProperty.SetValue(value); } }

	public Property<string> NoCaptionProperty { get { return _privateNoCaptionProperty; } }
	public string NoCaption { get { return NoCaptionProperty.GetValue(); } set { NoCaptionProperty.SetValue(value); } }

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
		FirstText = Language.PalaceWarrior_Dialog.HeroReachMaxLevelWithWosklZnak;
		NoCaption = Language.Common.Close;
	}
}
