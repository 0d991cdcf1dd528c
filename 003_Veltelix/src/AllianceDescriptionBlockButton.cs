/*
 * Flips a bound flag on each press and then tells DiscriptionVisibleChanged listeners. The button
 * hides and shows nothing itself; its listeners act on the description.
 */
using EZData;

/// <summary>
/// The button that shows or hides the alliance description above it.
/// </summary>
public class AllianceDescriptionBlockButton : DynamicControl
{
	private readonly Property<bool> _privateDescriptionVisibleProperty = new Property<bool>();

	public event EmptyHandler DiscriptionVisibleChanged;

	public AllianceDescriptionBlockButton() : base("AlliancePanel/AllianceDescriptionBlockButton")
	{
	}

	public Property<bool> DescriptionVisibleProperty
	{
		get { return _privateDescriptionVisibleProperty; }
	}

	public bool DescriptionVisible
	{
		get { return DescriptionVisibleProperty.GetValue(); }
		set { DescriptionVisibleProperty.SetValue(value); }
	}

	public void Click()
	{
		SoundManager.Instance.PlaySoundByName("click_base");
		// The flag is flipped before the event fires, so listeners already read the new value.
		DescriptionVisible = !DescriptionVisible;
		if (DiscriptionVisibleChanged != null)
		{
			DiscriptionVisibleChanged();
		}
	}
}
