/*
 * Shows one line of text in a throne dialog through TextProperty and sizes itself to the rendered
 * text.
 */
using EZData;

public class ThroneLocationTextBlock : DialogControl
{
	private readonly Property<string> _privateTextProperty = new Property<string>();

	public ThroneLocationTextBlock(string text, string prefab = null) : base(prefab ?? "World/Throne/ThroneLocationTextBlock")
	{
		this.Text = text;
	}

	public Property<string> TextProperty
	{
		get
		{
			return this._privateTextProperty;
		}
	}

	public string Text
	{
		get
		{
			return this.TextProperty.GetValue();
		}
		set
		{
			this.TextProperty.SetValue(value);
		}
	}

	public override Point PreferableSize
	{
		get
		{
			// Keeps the base width and takes the height from the measured bounds of the "text"
			// child, so the block grows with the string.
			return new Point(base.PreferableSize.X, (int)NGUIMath.CalculateRelativeWidgetBounds(base.Find("text")).size.y, 0);
		}
	}
}
