/*
 * Builds a modal text dialog in a fixed order: AddCaption must run first, because it creates the
 * background that AddText, AddButton and AddBottom put their controls on. Each added control is
 * also registered through AddCompactControl. The caption's close button and CloseClick both go
 * back one panel.
 */
using System.Collections.Generic;
using EZData;

/// <summary>
/// Base of the plain question and notice dialogs: a caption, lines of text and a row of buttons,
/// on the modal background. Texts holds the lines shown.
/// </summary>
public abstract class TextButtonsDialog : CompactDialog
{
	protected DynamicControl _bg;
	protected DialogCaptionControl _captionControl;
	private readonly Property<string> _privateCaptionTextProperty = new Property<string>();

	protected TextButtonsDialog()
		: base("EmptyDialogWithShading")
	{
	}

	public readonly List<string> Texts = new List<string>();

	public Property<string> CaptionTextProperty { get { return _privateCaptionTextProperty; } }
	public string CaptionText { get { return CaptionTextProperty.GetValue(); } set { CaptionTextProperty.SetValue(value); } }

	protected void AddCaption(string text)
	{
		CaptionText = text;
		_captionControl = new DialogCaptionControl(text);
		_captionControl.CloseClicked += CloseClick;
		AddCompactControl(AddChild(_captionControl));
		_bg = AddChild(new ModalBackground());
		AddCompactControl(_bg.AddChild(new VBorderSpacingControl(20)));
	}

	protected MessageBlock AddText(string text)
	{
		// Texts keeps each line in the order it was added, alongside the MessageBlock that shows
		// it.
		Texts.Add(text);
		return (MessageBlock)AddCompactControl(_bg.AddChild(new MessageBlock(text)));
	}

	/// <summary>
	/// Each call places one more button below the earlier controls, using the grey big button
	/// prefab unless another is given.
	/// </summary>
	protected CommonButton AddButton(string text, EmptyHandler clicked, string prefab = "Common/GreyBigButton")
	{
		var button = (CommonButton)AddCompactControl(_bg.AddChild(new CommonButton(prefab, text)));
		button.Clicked += clicked;
		return button;
	}

	protected void AddBottom()
	{
		AddCompactControl(_bg.AddChild(new VBorderSpacingControl(40)));
	}

	public virtual void CloseClick()
	{
		PanelManager.Back();
	}
}
