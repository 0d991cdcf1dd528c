/*
 * Lays out a mail block with a title, a reason and description text. Its preferred size is
 * recomputed on each read: it measures the rendered Reason and Description widgets and passes
 * their total height to the size controller before taking the base size.
 */
using System.Collections.Generic;
using Data;
using EZData;
using UnityEngine;
using Braredex.Vikings.Server.API;
using Dictionary = Braredex.Vikings.Server.API.Dictionary;

[MixInformation("Mail/Common/MailDescriptionBlock")]
public class MailDescriptionBlock : DynamicControl
{
	private int _messageHeight;

	public Property<string> TitleProperty { get { return _privateTitleProperty; } }
	private readonly Property<string> _privateTitleProperty = new Property<string>();
	public string Title
	{
		get { return TitleProperty.GetValue(); }
		set { TitleProperty.SetValue(value); }
	}

	public Property<string> ReasonProperty { get { return _privateReasonProperty; } }
	private readonly Property<string> _privateReasonProperty = new Property<string>();
	public string Reason
	{
		get { return ReasonProperty.GetValue(); }
		set { ReasonProperty.SetValue(value); }
	}

	public Property<string> DescriptionTextProperty { get { return _privateDescriptionTextProperty; } }
	private readonly Property<string> _privateDescriptionTextProperty = new Property<string>();
	public string DescriptionText
	{
		get { return DescriptionTextProperty.GetValue(); }
		set { DescriptionTextProperty.SetValue(value); }
	}

	public Property<bool> OnlyDescriptionProperty { get { return _privateOnlyDescriptionProperty; } }
	private readonly Property<bool> _privateOnlyDescriptionProperty = new Property<bool>();
	public bool OnlyDescription
	{
		get { return OnlyDescriptionProperty.GetValue(); }
		set { OnlyDescriptionProperty.SetValue(value); }
	}

    public override Point PreferableSize
    {
	    get
	    {
		    var reasonVBounds = NGUIMath.CalculateRelativeWidgetBounds(Find("Reason"));
		    // Widget heights are truncated to whole units and summed; 40.7 and 60.2 give 40 + 60 =
		    // 100 as messageHeight.
		    _messageHeight = (int)reasonVBounds.size.y;

			var descrVBounds = NGUIMath.CalculateRelativeWidgetBounds(Find("Description"));
			_messageHeight += (int)descrVBounds.size.y;


			_preferableSizeController.SetParameter("messageHeight", _messageHeight);

			return base.PreferableSize;
	    }
    }

	public MailDescriptionBlock() : base("Mail/Common/MailDescriptionBlock") {}

	protected override void CreateControls()
	{
		base.CreateControls();

		// Starts with an empty title and a default description text.
		Title = string.Empty;
		DescriptionText = Language.ReportsMoreDetailed_Dialogs.YourTroopCouldntReachTargetAndReturnedToCity;
	}
}
