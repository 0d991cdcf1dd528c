/*
 * Keeps the card's text and open state as bindable properties and slides its widget one step per
 * frame; IsTargetReach tells callers when the slide is done, and Click passes the card itself to
 * the Clicked subscribers.
 */
using EZData;
using UnityEngine;

/// <summary>
/// A card of the flat roulette mixer; it moves towards TargetPosition at Speed each frame and
/// shows its Text when open.
/// </summary>
public class RouletteCard : DynamicControl
{
	private readonly Property<string> _privateTextProperty = new Property<string>();
	private readonly Property<bool> _privateOpenedProperty = new Property<bool>();

	public event ParameterHandler<RouletteCard> Clicked;

	public RouletteCard() : base("Roulette/RouletteCard")
	{
	}

	public Vector3 TargetPosition { get; set; }

	public float Speed { get; set; }

	public bool IsTargetReach
	{
		// A card without a widget counts as arrived; Unity's Vector3 equality is approximate, so
		// tiny float differences still count as reached.
		get { return UIWidget == null || UIWidget.transform.localPosition == TargetPosition; }
	}

	public Property<string> TextProperty { get { return _privateTextProperty; } }
	public string Text { get { return TextProperty.GetValue(); } set { TextProperty.SetValue(value); } }

	public Property<bool> OpenedProperty { get { return _privateOpenedProperty; } }
	public bool Opened { get { return OpenedProperty.GetValue(); } set { OpenedProperty.SetValue(value); } }

	protected override void FrameUpdate()
	{
		base.FrameUpdate();
		if (UIWidget == null || IsTargetReach)
		{
			return;
		}
		var transform = UIWidget.transform;
		// MoveTowards never overshoots: Speed 200 at deltaTime 0.02 moves 4 units a frame, and the
		// last step lands exactly on TargetPosition; Speed 0 leaves the card where it is.
		transform.localPosition = Vector3.MoveTowards(transform.localPosition, TargetPosition, Speed * Time.deltaTime);
	}

	public void Click()
	{
		// The check skips the call when nobody has subscribed.
		if (Clicked != null)
		{
			Clicked(this);
		}
	}
}
