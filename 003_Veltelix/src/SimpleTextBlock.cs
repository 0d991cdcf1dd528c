using EZData;

/// <summary>
/// A line of text with the given space above and below it.
/// </summary>
public class SimpleTextBlock : DynamicControl
{
	private readonly Property<string> _privateTextProperty = new Property<string>();
	private readonly int _padding;

	public SimpleTextBlock(string text, int padding = 0) : base("Common/SimpleTextBlock")
	{
		_padding = padding;
		Text = text;
	}

	public Property<string> TextProperty
	{
		get { return _privateTextProperty; }
	}

	public string Text
	{
		get { return TextProperty.GetValue(); }
		set { TextProperty.SetValue(value); }
	}

	public override Point PreferableSize
	{
		get
		{
			Point size = base.PreferableSize;
			return new Point(size.X, size.Y + 2 * _padding);
		}
	}
}
