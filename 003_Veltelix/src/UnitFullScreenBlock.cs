/*
 * Builds a control that stretches over the panel and shows the texture loaded from its skin path
 * through ImageProperty, after a 16-unit spacer at the top.
 */
using UnityEngine;

/// <summary>
/// The unit's picture over the whole panel; skin is the picture's path.
/// </summary>
public class UnitFullScreenBlock : DynamicControl
{
	private readonly string _skin;
	private readonly EZData.Property<Texture2D> _privateImageProperty = new EZData.Property<Texture2D>();

	public UnitFullScreenBlock(string skin)
		: base("BuildingsPanel/Barrack/Unit/UnitFullScreenBlock")
	{
		_skin = skin;
		IsFlexibleWidth = IsFlexibleHeight = true;
	}

	public EZData.Property<Texture2D> ImageProperty { get { return _privateImageProperty; } }
	public Texture2D Image { get { return ImageProperty.GetValue(); } set { ImageProperty.SetValue(value); } }

	protected override void CreateControls()
	{
		base.CreateControls();
		AddTopBorder();
		SetImage(ImageProperty, _skin);
	}

	/// <summary>
	/// Subclasses override this to change the spacer above the picture or leave it out.
	/// </summary>
	protected virtual void AddTopBorder()
	{
		AddChild(new VBorderSpacingControl(16));
	}
}
