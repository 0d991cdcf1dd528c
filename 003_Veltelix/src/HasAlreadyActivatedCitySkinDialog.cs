/*
 * Attention dialog that reads an optional callback from the panel data key "yesClicked" and
 * attaches it to the content control's YesClicked event. Closing from the caption counts as a No
 * answer. The handler detaches itself, calls NoClick on the content and then removes the callback.
 */
using System;
using Data;

public class HasAlreadyActivatedCitySkinDialog : CompactDialog
{
	private Action _yesClicked;

	private HasAlreadyActivatedCitySkinControl _content;

	private DialogCaptionControl _caption;

	public HasAlreadyActivatedCitySkinDialog()
		: base("EmptyDialogWithShading")
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		DictionaryInfo.Item data = base.Data.Get<DictionaryInfo.Item>("item");
		_yesClicked = base.Data.Get<Action>("yesClicked");
		_caption = new DialogCaptionControl(Language.Message.Attention, null, 570);
		_caption.CloseClicked += CaptionCloseClickedHandler;
		// The caption and the content are registered as compact controls, so their heights set the
		// dialog height.
		AddCompactControl(AddChild(_caption));
		DynamicControl dynamicControl = CreateBackgroundControl();
		AddTopSpacing(dynamicControl);
		_content = IoCSetup.Resolve<HasAlreadyActivatedCitySkinControl>();
		dynamicControl.AddChild(_content);
		AddCompactControl(_content);
		AddBottomSpacing(dynamicControl);
		if (_yesClicked != null)
		{
			_content.YesClicked += _yesClicked;
		}
	}

	protected virtual DynamicControl CreateBackgroundControl()
	{
		return AddChild(new ModalBackground());
	}

	/// <summary>
	/// The spacers are virtual so subclasses can resize them, and both count toward the compact
	/// height.
	/// </summary>
	protected virtual void AddTopSpacing(DynamicControl parent)
	{
		AddCompactControl(parent.AddChild(new VBorderSpacingControl(3)));
	}

	protected virtual void AddBottomSpacing(DynamicControl parent)
	{
		AddCompactControl(parent.AddChild(new VBottomBorderSpacingControl(15)));
	}

	private void CaptionCloseClickedHandler()
	{
		_caption.CloseClicked -= CaptionCloseClickedHandler;
		if (_content != null)
		{
			_content.NoClick();
		}
		if (_content != null && _yesClicked != null)
		{
			_content.YesClicked -= _yesClicked;
		}
	}
}
