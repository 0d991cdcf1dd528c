/*
 * Tutorial dialog content showing a description text and a continue button caption. UpdateControls
 * copies the "text", "btnCaption" and "action" values from Data. The stored action is attached to
 * ContinueClicked, and ContinueClick raises that event.
 */
using System;
using EZData;

public class TutorialContent : DynamicControl
{
	public TutorialContent() : base ("Tutorial/TutorialDialogControl")
	{
	}

	public Property<string> ContinueCaptionProperty
	{
		get { return _privateContinueCaptionProperty; }
	}

	public string ContinueCaption
	{
		get { return ContinueCaptionProperty.GetValue(); }
		set { ContinueCaptionProperty.SetValue(value); }
	}

	public Property<string> DescriptionTextProperty
	{
		get { return _privateDescriptionTextProperty; }
	}

	public string DescriptionText
	{
		get { return DescriptionTextProperty.GetValue(); }
		set { DescriptionTextProperty.SetValue(value); }
	}

	public event Action ContinueClicked;

	public virtual void ContinueClick()
	{
		// Does nothing if no handler is attached.
		if (ContinueClicked != null) { ContinueClicked(); }
	}

	protected override void UpdateControls ()
	{
		base.UpdateControls ();
		// Rereads all three keys on each update, so changes to Data show up on the next update.
		DescriptionText = Data.Get<string>("text");
		ContinueCaption = Data.Get<string>("btnCaption");
		// Update runs again on every change: the action is joined once.
		ContinueClicked -= Data.Get<Action>("action");
		// When "action" is missing, a null delegate comes back and both operators leave the event
		// unchanged.
		ContinueClicked += Data.Get<Action>("action");
	}

	private readonly Property<string> _privateContinueCaptionProperty = new Property<string>();
	private readonly Property<string> _privateDescriptionTextProperty = new Property<string>();
}
