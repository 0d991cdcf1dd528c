/*
 * Confirmation dialog for deactivating a defence. It shows a caption taken from Data "caption"
 * with the close button hidden, then an alert background with an optional "warning" and a
 * DeactivateDefenceElements content. Closing through the caption goes to the content's
 * DefaultClick. If Data holds a "parentControl", the dialog goes back when that parent is cleaned.
 * Clean reads the same key to unsubscribe, so the entry must stay unchanged in between.
 */
using UnityEngine;

public class DeactivateDefenceDialog : DynamicDialog
{
	protected DeactivateDefenceDialog(string prefab, Point p) : base(prefab, p) { }
	/// <summary>
	/// Default size is 565 by 660 on the shaded empty-dialog prefab.
	/// </summary>
	public DeactivateDefenceDialog() : this("EmptyDialogWithShading", new Point(565, 660, 0)) { }
	
	protected override void CreateControls()
	{
		base.CreateControls();

		// Caption
		var caption = new DialogCaptionControl();
		caption.Text = Data.Get<string>("caption");
		caption.CloseButtonVisible = false;
		// Because a handler is attached, DialogCaptionControl.CloseClick calls it instead of
		// playing its own sound and going back.
		caption.CloseClicked += CaptionCloseClickedHandler;
		var captionControl = this.AddChild<DialogCaptionControl>(caption);

		var back = this.AddChild<AlertBackgroundControl>(new AlertBackgroundControl());
		back.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(11));

		// Warning control
		string warning = Data.Get<string>("warning");
		if (!string.IsNullOrEmpty(warning))
		{
			back.AddChild<WarningControl>(new WarningControl { WarningCaption = warning});
		}

		_content = back.AddChild<DeactivateDefenceElements>(IoCSetup.Resolve<DeactivateDefenceElements>());

		back.AddChild<VBottomBorderSpacingControl>(new VBottomBorderSpacingControl(12));
		
		var parent = Data.Get<DynamicControl>("parentControl");
		if (parent != null)
		{
			parent.Cleaned += ParentControlCleanedHandler;
		}
	}
    
    public override void Clean()
    {
    	var parent = Data.Get<DynamicControl>("parentControl");
		if (parent != null)
		{
			parent.Cleaned -= ParentControlCleanedHandler;
		}
        base.Clean();
    }
    
    void CaptionCloseClickedHandler()
    {
    	if (_content != null)
    	{
    		_content.DefaultClick();
    	}
    }
	
	void ParentControlCleanedHandler()
	{
		PanelManager.Back();
	}
	
	private DeactivateDefenceElements _content;
}
