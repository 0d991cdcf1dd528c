/*
 * Wraps a unit skin name in a flexible-size background control. Building its controls adds one
 * UnitFullScreenBlock, resolved from the IoC container with that skin.
 */
using UnityEngine;
public class UnitFullscreenContent : DynamicControl
{
	private string _skin;

	private readonly EZData.Property<Texture2D> _privateImageProperty = new EZData.Property<Texture2D>();

	public EZData.Property<Texture2D> ImageProperty
	{
		get { return this._privateImageProperty; }
	}

	public Texture2D Image
	{
		get { return this.ImageProperty.GetValue(); }
		set { this.ImageProperty.SetValue(value); }
	}

	public UnitFullscreenContent(string skin)
		: base("EmptyControlWithBackground")
	{
		_skin = skin;
	}

	protected override void CreateControls()
	{
		// Set before base.CreateControls, so the base builds with flexible width and height
		// already on.
		IsFlexibleWidth = IsFlexibleHeight = true;
		base.CreateControls();
		this.AddChild<UnitFullScreenBlock>(IoCSetup.Resolve<UnitFullScreenBlock>(new object[] {_skin}), -1);
	}
}
