using EZData;
using UnityEngine;

/// <summary>
/// One emblem part (icon or form) in the emblem list; pressing it raises Clicked with its widget.
/// </summary>
public class AllianceCrestItem : DynamicControl
{
	private readonly Property<Texture2D> _privateImageProperty = new Property<Texture2D>();

	public event ParameterHandler<UIWidget> Clicked;

	public AllianceCrestItem(string assetId) : base("AlliancePanel/AllianceCrestItem")
	{
		AssetId = assetId;
	}

	/// <summary>The emblem part's picture.</summary>
	public string AssetId { get; private set; }

	public Property<Texture2D> ImageProperty { get { return _privateImageProperty; } }

	protected override void CreateControls()
	{
		base.CreateControls();
		SetImage(ImageProperty, AssetId);
	}

	public void Click()
	{
		if (Clicked != null)
		{
			Clicked(UIWidget);
		}
	}
}
