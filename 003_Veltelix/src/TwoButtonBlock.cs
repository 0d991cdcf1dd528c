/*
 * Dialog control with a left and a right button. Each button's visibility and caption are EZData
 * properties that the prefab binds to. LeftClick and RightClick are the click hooks.
 */
using EZData;

public class TwoButtonBlock : DialogControl
{
	private readonly Property<bool> _privateLeftButtonVisibleProperty = new Property<bool>();

	private readonly Property<bool> _privateRightButtonVisibleProperty = new Property<bool>();

	private readonly Property<string> _privateLeftTextProperty = new Property<string>();

	private readonly Property<string> _privateRightTextProperty = new Property<string>();

	/// <summary>
	/// A null or empty prefab name falls back to World/TwoButtonBlock.
	/// </summary>
	public TwoButtonBlock(string prefabName = null)
		: base(string.IsNullOrEmpty(prefabName) ? "World/TwoButtonBlock" : prefabName)
	{
		// Both buttons start visible; a caller hides one by setting its flag to false.
		LeftButtonVisible = true;
		RightButtonVisible = true;
	}

	public Property<bool> LeftButtonVisibleProperty
	{
		get { return this._privateLeftButtonVisibleProperty; }
	}

	public bool LeftButtonVisible
	{
		get { return LeftButtonVisibleProperty.GetValue(); }
		set { LeftButtonVisibleProperty.SetValue(value); }
	}

	public Property<bool> RightButtonVisibleProperty
	{
		get { return this._privateRightButtonVisibleProperty; }
	}

	public bool RightButtonVisible
	{
		get { return RightButtonVisibleProperty.GetValue(); }
		set { RightButtonVisibleProperty.SetValue(value); }
	}

	public Property<string> LeftTextProperty
	{
		get { return this._privateLeftTextProperty; }
	}

	public string LeftText
	{
		get { return LeftTextProperty.GetValue(); }
		set { LeftTextProperty.SetValue(value); }
	}

	public Property<string> RightTextProperty
	{
		get { return this._privateRightTextProperty; }
	}

	public string RightText
	{
		get { return RightTextProperty.GetValue(); }
		set { RightTextProperty.SetValue(value); }
	}

	/// <summary>
	/// Empty here; subclasses override these to react to the two buttons.
	/// </summary>
	public virtual void LeftClick()
	{
	}

	public virtual void RightClick()
	{
	}
}
