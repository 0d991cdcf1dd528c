/// <summary>
/// Shows a human's spell power as a bar bound through EZData properties, with UpdateData setting
/// ScrollValue to the fill fraction and ProgressValue to "current/max" text, each number formatted
/// by FormatNumberWithSeparator. CreateControls takes the provider from the control's Data, falling
/// back to UserHeroDataProvider.Instance, before the base builds the view. It then sets the title
/// and an info line made from the provider's format string and SpellPowerCapacity. It subscribes to
/// SpellPowerChanged to refresh the bar, and Clean unsubscribes, so Clean depends on CreateControls
/// having set HumanProvider. For example, SpellPower 250 and SpellPowerMax 1000 give a fill of
/// 0.25, since the cast makes the division floating-point.
/// </summary>
public class HeroSpellPowerBarControl : DynamicControl
{
	#region ViewModel

	private readonly EZData.Property<string> _privateCaptionProperty = new EZData.Property<string>();
	public EZData.Property<string> CaptionProperty
	{
		get { return _privateCaptionProperty; }
	}

	public string Caption
	{
		get { return CaptionProperty.GetValue(); }
		set { CaptionProperty.SetValue(value); }
	}

	private readonly EZData.Property<string> _privateProgressValueProperty = new EZData.Property<string>();
	public EZData.Property<string> ProgressValueProperty
	{
		get { return _privateProgressValueProperty; }
	}

	public string ProgressValue
	{
		get { return ProgressValueProperty.GetValue(); }
		set { ProgressValueProperty.SetValue(value); }
	}

	private readonly EZData.Property<float> _privateScrollValueProperty = new EZData.Property<float>();
	public EZData.Property<float> ScrollValueProperty
	{
		get { return _privateScrollValueProperty; }
	}

	public float ScrollValue
	{
		get { return ScrollValueProperty.GetValue(); }
		set { ScrollValueProperty.SetValue(value); }
	}

	private readonly EZData.Property<string> _privateTitleProperty = new EZData.Property<string>();
	public EZData.Property<string> TitleProperty
	{
		get { return _privateTitleProperty; }
	}

	public string Title
	{
		get { return TitleProperty.GetValue(); }
		set { TitleProperty.SetValue(value); }
	}

	private readonly EZData.Property<string> _privateInfoTextProperty = new EZData.Property<string>();
	public EZData.Property<string> InfoTextProperty
	{
		get { return _privateInfoTextProperty; }
	}

	public string InfoText
	{
		get { return InfoTextProperty.GetValue(); }
		set { InfoTextProperty.SetValue(value); }
	}
	#endregion

	public HumanDataProvider HumanProvider { get; protected set; }

	public HeroSpellPowerBarControl(string prefabName = "Hero/HeroSpellPowerBarControl") : base(prefabName)
	{

	}

	#region Overrides of DynamicControl

	public override void Clean()
	{
		base.Clean();

		HumanProvider.SpellPowerChanged -= HeroSpellPowerChanged;
	}

	protected override void CreateControls()
	{
		HumanProvider = Data.HumanProvider ?? UserHeroDataProvider.Instance;

		base.CreateControls();

		Title = HumanProvider.TextProvider.SpellPowerBarTitle;

		InfoText = string.Format(
			HumanProvider.TextProvider.SpellPowerBarInfoFormat,
			Helper.FormatNumberWithSeparator(HumanProvider.SpellPowerCapacity));

		UpdateData();

		HumanProvider.SpellPowerChanged += HeroSpellPowerChanged;
	}
	#endregion

	protected virtual void UpdateData()
	{
		ScrollValue = (float) HumanProvider.SpellPower/HumanProvider.SpellPowerMax;
		ProgressValue = string.Format(
			"{0}/{1}",
			Helper.FormatNumberWithSeparator(HumanProvider.SpellPower),
			Helper.FormatNumberWithSeparator(HumanProvider.SpellPowerMax));
	}

	private void HeroSpellPowerChanged()
	{
		UpdateData();
	}
}
