/*
 * Attention dialog shown while a building is in progress; the content shown depends on whether
 * parallel building is available.
 */
using Braredex.Vikings.Server.API.Dictionary;

public class BuildingIsInProcessDialog : DynamicDialog
{
	private DynamicControl _content;
	private DialogCaptionControl _caption;
	public BuildingIsInProcessDialog()
		: base("EmptyDialogWithShading", null)
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		_caption = new DialogCaptionControl(null, null, 570);
		_caption.Text = Language.Message.Attention;
		_caption.CloseButtonVisible = true;
		_caption.CloseClicked += CaptionCloseClickedHandler;
		AddChild(_caption);
		// If the parallel-building boost is active or can be bought, shows the second-builder
		// content and keeps the panel from being cleaned.
		if (DataHelper.UserCanBuyItemOrHaveActiveBoost(BoostType.ParallelBuilding))
		{
			DontCleanPanel = true;
			_content = IoCSetup.Resolve<BuildingIsInProgressWithSecondBuilder>();
		}
		else
		{
			_content = IoCSetup.Resolve<BuildingIsInProcessContainer>();
		}
		AddChild(_content);
	}

	/// <summary>
	/// Unsubscribes the close handler first, so the caption no longer calls back into a cleaned
	/// dialog.
	/// </summary>
	public override void Clean()
	{
		_caption.CloseClicked -= CaptionCloseClickedHandler;
		base.Clean();
	}

	private void CaptionCloseClickedHandler()
	{
		PanelManager.Back();
	}
}
