/*
 * Sets up the main-menu container with a fixed width of 768 and zero preferred height. It
 * publishes a version label through a bindable property.
 */
using EZData;
using UnityEngine;

public class MainMenuContent : DynamicControl
{
	private readonly Property<string> _privateVersionProperty = new Property<string>();

	public MainMenuContent()
		:base("EmptyControlWithBackground")
	{
	}

	public override Point PreferableSize
	{
		get { return new Point(768, 0); }
	}

	public Property<string> VersionProperty
	{
		get { return this._privateVersionProperty; }
	}

	public string Version
	{
		get { return this.VersionProperty.GetValue(); }
		set { this.VersionProperty.SetValue(value); }
	}

	protected override void CreateControls()
	{
		base.CreateControls();

		Version = string.Format("version: {0}", CoreBase.Params.VersionValue);
		// The block comes from the IoC container, not from a constructor call here.
		this.AddChild(IoCSetup.Resolve<MainMenuBlock>());
	}

}
