/*
 * Text block whose preferred height follows its rendered text plus padding.
 */
using UnityEngine;

public class MaintenanceDescription : DynamicControl
{
	/// <summary>
	/// Falls back to the default description prefab when prefab is null or empty.
	/// </summary>
	public MaintenanceDescription(string text, string prefab = null) : base((!string.IsNullOrEmpty(prefab)) ? prefab : "Maintenance/Description")
	{
		this.Text = text;
	}

	public EZData.Property<string> TextProperty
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

	/// <summary>
	/// Height is the text widget's bounds plus _textPadding, rounded and bumped up to an even
	/// number. For example, 120.4 + 47 = 167.4 rounds to 167, which becomes 168. Width is left at
	/// 0.
	/// </summary>
	public override global::Point PreferableSize
	{
		get
		{
			Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(base.Find("text"));
			int num = Mathf.RoundToInt(bounds.size.y + this._textPadding);
			if (num % 2 == 1)
			{
				num++;
			}
			return new global::Point(0, num, 0);
		}
	}

	protected int _textPadding;

	private readonly EZData.Property<string> _privateTextProperty = new EZData.Property<string>();
}
