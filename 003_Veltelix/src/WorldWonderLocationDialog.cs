/*
 * Shows a wonder location: a caption with the wonder name and whether it lies in the player's
 * kingdom, then the wonder's status and capture status. After them comes either an info block or
 * the enemy action buttons. Initialize builds the layout and subscribes to
 * Data.WorldLocationChanged and AllianceChanged; either event rebuilds the dialog through
 * ResetInfo. The _canReset flag makes events raised during a rebuild do nothing, and Clean removes
 * both subscriptions.
 */
using Data;
using Braredex.Vikings.Server.API.Dictionary;
using static Language;

public class WorldWonderLocationDialog : CompactDialog
{
	private DynamicControl _bg;
	/// <summary>
	/// False while a rebuild runs, so events raised inside it do not start another one.
	/// </summary>
	private bool _canReset;

	public WorldWonderLocationDialog() : base ("EmptyDialogWithShading")
	{
	}

	public override void Clean()
	{
		if(Data != null)
		{
			Data.WorldLocationChanged -= WorldLocationChangedHandler;
		}
		CoreBase.Game.AllianceManager.AllianceChanged -= AllianceChangedHandler;
		base.Clean();
	}

	protected virtual void TopSpacing()
	{
		AddCompactControl(_bg.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(21)));
	}

	protected virtual void BottomSpacing()
	{
		AddCompactControl(_bg.AddChild<VBorderSpacingControl> (new VBorderSpacingControl (15)));
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		_canReset = true;
		Initialize();
	}

	private void Initialize()
	{
		var data = Data.WorldLocation;
		// Data.WorldLocation must be set before the dialog is built.
		AddCompactControl(AddChild<LocationCaptionControl>(IoCSetup.Resolve<LocationCaptionControl>(Locations.Name[(int)LocationType.Wonder].Value, Data.WorldLocation.IsMyKingdom)));
		_bg = AddChild<WorldBackgroundControl>(new WorldBackgroundControl());
		TopSpacing();
		AddCompactControl(_bg.AddChild<WonderStatusControl>(IoCSetup.Resolve<WonderStatusControl>()));
		AddCompactControl(_bg.AddChild<WonderCaptureStatusControl>(IoCSetup.Resolve<WonderCaptureStatusControl>()));
		// Shows the info block when the wonder is inactive, or when it is captured or protected
		// and the player is a member of the alliance holding the location. Otherwise, for example
		// a captured wonder of another alliance, the enemy buttons appear.
		if(data.Data.WonderState == Braredex.Vikings.Server.API.Dictionary.WonderLocationState.Inactive ||
			(DataHelper.IsAllianceMember(Data.WorldLocation) && (data.Data.WonderState == Braredex.Vikings.Server.API.Dictionary.WonderLocationState.Captured ||
				data.Data.WonderState == Braredex.Vikings.Server.API.Dictionary.WonderLocationState.Protected)))
		{

			AddCompactControl(_bg.AddChild<WonderInfoControl>(IoCSetup.Resolve<WonderInfoControl>()));
		}
		else
		{
			AddCompactControl(_bg.AddChild<WorldEnemyUserButtonBlock>(IoCSetup.Resolve<WorldEnemyUserButtonBlock>()));
		}
		BottomSpacing();

		// Subscribed at the end of each build; ResetInfo removes both subscriptions before
		// rebuilding, so each handler stays attached once.
		Data.WorldLocationChanged += WorldLocationChangedHandler;
		CoreBase.Game.AllianceManager.AllianceChanged += AllianceChangedHandler;
	}

	private void ResetInfo()
	{
		_canReset = false;
		if(Data != null)
		{
			Data.WorldLocationChanged -= WorldLocationChangedHandler;
		}
		CoreBase.Game.AllianceManager.AllianceChanged -= AllianceChangedHandler;
		// Updates are locked while old children and the compact list are cleared and rebuilt, and
		// unlocked afterwards.
		LockUpdate(true);
		CleanChilds();
		ClearCompactList();
		Initialize();
		LockUpdate(false);
		_canReset = true;
	}

	private void AllianceChangedHandler(UpdateTypes type)
	{
		if(!_canReset)
		{
			return;
		}
		ResetInfo();
	}

	private void WorldLocationChangedHandler(WorldLocationData prev, WorldLocationData next)
	{
		if(!_canReset)
		{
			return;
		}
		ResetInfo();
	}
}
