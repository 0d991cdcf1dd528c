using EZData;

/// <summary>
/// A text between ornaments with a button under it; the button raises Clicked.
/// </summary>
public class TextWithOrnamentAndButton : TextWithOrnament
{
	private readonly Property<string> _privateButtonTextProperty = new Property<string>();

	public event EmptyHandler Clicked;

	public TextWithOrnamentAndButton(string text, string buttonText) : base(text, null, "Common/TextWithOrnamentAndButton")
	{
		ButtonText = buttonText;
	}

	public Property<string> ButtonTextProperty
	{
		get { return _privateButtonTextProperty; }
	}

	public string ButtonText
	{
		get { return ButtonTextProperty.GetValue(); }
		set { ButtonTextProperty.SetValue(value); }
	}

	public void Click()
	{
		SoundManager.Instance.PlaySoundByName("click_base");
		if (Clicked != null)
		{
			Clicked();
		}
	}
}
