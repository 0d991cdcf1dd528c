/*
 * Dialog for unlocking an assault slot. It holds a caption and content resolved through IoC, and
 * it remembers the assault from Data "assaultData". It closes itself when the player's alliance is
 * removed, when any assault update reports the status Over, or when the remembered assault is
 * deleted. CreateControls subscribes to the three manager events and Clean unsubscribes.
 */
using static Language;
using Braredex.Vikings.Server.API.Dictionary;

public class UnlockAssaultSlotDialog : DynamicDialog
{
	/// <summary>
	/// Without a point the dialog uses the default size 570 by 510.
	/// </summary>
	public UnlockAssaultSlotDialog(Point p = null) : base("EmptyDialogWithShading", p != null ? p : new Point(570, 510))
	{
	}

	protected override void CreateControls ()
	{
		base.CreateControls ();

		var caption = new DialogCaptionControl(OnslaughtMoreDetailed_Dialog.Connected_Win_Name_DeblockSlot);
		AddChild<DialogCaptionControl> (caption);

		var content = IoCSetup.Resolve<UnlockAssaultSlotContent>();
		AddChild<UnlockAssaultSlotContent>(content);

		// Stored before the handlers are attached, because AssaultDeleteHandler compares against
		// its Id.
		_assaultData = Data.Get<AssaultData>("assaultData");
		CoreBase.Game.AssaultManager.AssaultDelete += AssaultDeleteHandler;
		CoreBase.Game.AssaultManager.AssaultUpdate += AssaultUpdateHandler;
		CoreBase.Game.AllianceManager.AllianceChanged += AllianceChangedHandler;
	}

	public override void Clean()
	{
		base.Clean();
		CoreBase.Game.AssaultManager.AssaultDelete -= AssaultDeleteHandler;
		CoreBase.Game.AssaultManager.AssaultUpdate -= AssaultUpdateHandler;
		CoreBase.Game.AllianceManager.AllianceChanged -= AllianceChangedHandler;
	}

	private void AllianceChangedHandler(UpdateTypes v)
	{
		if (v == UpdateTypes.Remove)
		{
			PanelManager.Close(this);
		}
	}

	private void AssaultUpdateHandler(AssaultData v)
	{
		// Checks only the status, not the id, so any assault that ends closes this dialog.
		if (v.Status == AssaultStatus.Over)
		{
			PanelManager.Close(this);
		}
	}

	private void AssaultDeleteHandler (string v)
	{
		if (_assaultData.Id == v)
		{
			PanelManager.Close(this);
		}
	}

	private AssaultData _assaultData;
}
