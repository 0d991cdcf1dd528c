/*
 * Warning block shown when a city cannot host the chosen number of warriors. The count is set by
 * the constructor and shown with thousands separators. CreateControls fills the description, the
 * caption, the count and the close button text into EZData properties that the prefab reads.
 * CloseClick plays the window-close sound and then calls PanelManager.Back.
 */
using EZData;

public class WorldMaxReinforcementWarningControl : BaseBlock
{
	/// <summary>
	/// The warrior count passed in by the dialog; it is read only when the controls are created.
	/// </summary>
	private readonly int _count;

	public WorldMaxReinforcementWarningControl (int count) : base("World/MaxReinforcementDialog")
	{
		_count = count;
	}

	public Property<string> DescriptionTextProperty
	{
		get { return _privateDescriptionTextProperty; }
	}

	public string DescriptionText
	{
		get { return DescriptionTextProperty.GetValue(); }
		set { DescriptionTextProperty.SetValue(value); }
	}

	public Property<string> CaptionTextProperty
	{
		get { return _privateCaptionTextProperty; }
	}

	public string CaptionText
	{
		get { return CaptionTextProperty.GetValue(); }
		set { CaptionTextProperty.SetValue(value); }
	}

	public Property<string> UnitsTextProperty
	{
		get { return _privateUnitsTextProperty; }
	}

	public string UnitsText
	{
		get { return UnitsTextProperty.GetValue(); }
		set { UnitsTextProperty.SetValue(value); }
	}

	public Property<string> GreyButtonTextProperty
	{
		get { return _privateGreyButtonTextProperty; }
	}

	public string GreyButtonText
	{
		get { return GreyButtonTextProperty.GetValue(); }
		set { GreyButtonTextProperty.SetValue(value); }
	}

	public void CloseClick()
	{
		SoundManager.Instance.PlaySoundByName("window_close");
		PanelManager.Back();
	}

	protected override void CreateControls ()
	{
		base.CreateControls ();
		// Lets the block size itself in both directions.
		IsFlexibleWidth = IsFlexibleHeight = true;
		DescriptionText = Language.Embassy_Dialog.TownCannotHostSelectedNumberWarriors;
		CaptionText = Language.Embassy_Dialog.TownCannotHostSelectedNumberWarriors_Spaces;
		// Formats the count, for example the number of warriors that did not fit, with thousands
		// separators.
		UnitsText = Helper.FormatNumberWithSeparator(_count);
		GreyButtonText = Language.Common.Close;
	}
	private readonly Property<string> _privateDescriptionTextProperty = new Property<string> ();
	private readonly Property<string> _privateCaptionTextProperty = new Property<string> ();
	private readonly Property<string> _privateUnitsTextProperty = new Property<string> ();
	private readonly Property<string> _privateGreyButtonTextProperty = new Property<string> ();
}
