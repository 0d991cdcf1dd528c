/// <summary>
/// A dialog with a closable 570-wide caption whose text depends on the mode stored in Data,
/// followed by a MassiveApplyContent resolved from IoC. AddContent can be overridden to supply
/// other content.
/// </summary>
public class MassiveApplyDialog : DynamicDialog 
{ 
	private MassiveActionConst.Mode _mode;

	public MassiveApplyDialog() : base("EmptyDialogWithShading") 
	{}

	protected override void CreateControls() 
	{ 
		base.CreateControls(); 

		_mode = Data.Get<MassiveActionConst.Mode>("mode"); 
		var caption = new DialogCaptionControl(null, null, 570); 
		caption.Text = Data.Get<string>("caption");
		caption.CloseButtonVisible = true;
		AddChild(caption);

		// Each of the three modes replaces the "caption" text read from Data with its own
		// localized caption.
		if (_mode == MassiveActionConst.Mode.Use) 
		{
			caption.Text = Language.Items_Mass_Use.useItemCaption;
		}
		
		if (_mode == MassiveActionConst.Mode.Buy) 
		{ 
			caption.Text = Language.Items_Mass_Use.buyItemCaption; 
		} 
		
		if (_mode == MassiveActionConst.Mode.BuyAndUse) 
		{ 
			caption.Text = Language.Items_Mass_Use.buyAndUseItemCaption;
		}
		
		AddContent(); 
	} 
	
	protected virtual void AddContent() 
	{ 
		AddChild<MassiveApplyContent>(IoCSetup.Resolve<MassiveApplyContent>()); 	
	} 
} 
