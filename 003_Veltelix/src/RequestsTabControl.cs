/*
 * An alliance requests tab with two sub-tabs, incoming requests and outgoing invitations, each an
 * AllianceUserRequestsControl resolved for its message type. It listens to the server's
 * RequestsInfo event, recounts both kinds from the full list, and shows the counts on the tab
 * buttons.
 */
using Braredex.Vikings.Server.API;

public class RequestsTabControl : DynamicControl
{
	protected DynamicControl Layout;

	private TabControl _tabs;

	private int _incomingRequestsCount;

	private int _outcomingRequestsCount;

	public RequestsTabControl() : base("EmptyControlWithBackground")
	{
	}

	public override void Clean()
	{
		base.Clean();
		CoreBase.Server.Alliance.RequestsInfo -= UserRequestsInfoHandler;
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		IsFlexibleHeight = IsFlexibleWidth = true;

		// Counters start at zero on each build, and the subscription made here is removed in
		// Clean.
		_incomingRequestsCount = _outcomingRequestsCount = 0;
		CoreBase.Server.Alliance.RequestsInfo += UserRequestsInfoHandler;

		TopBorder();
		AddTopSpacing();

		Layout = AddChild<FlexibleHorizontalLayout>();

		AddTabSpacing();

		_tabs = Layout.AddChild<TabControl>(CreateTabControl());

		AddTabSpacing();

		var incoming = IoCSetup.Resolve<AllianceUserRequestsControl>(
			MessageType.RequestToAlliance);
		_tabs.AddTab(incoming, string.Empty, "AlliancePanel/AllianceTabButton")
			 .Text = Language.Alliance_PlayerNotIn_Dialog.SubTab_Inbox;

		var outgoing = IoCSetup.Resolve<AllianceUserRequestsControl>(
			MessageType.AllianceInvintation);
		_tabs.AddTab(outgoing, string.Empty, "AlliancePanel/AllianceTabButton")
			 .Text = Language.Alliance_PlayerNotIn_Dialog.SubTab_Outbox;

		// Opens on the inbox tab.
		_tabs.SetSelectedIndex(0, false);
	}

	protected virtual void TopBorder()
	{
	}

	protected virtual void AddTopSpacing()
	{
		AddChild<VBorderSpacingControl>(new VBorderSpacingControl(16));
	}

	protected virtual void AddTabSpacing()
	{
		Layout.AddChild<SpacingControl>(new SpacingControl(16, 2));
	}

	protected virtual TabControl CreateTabControl()
	{
		return new TabControl("AlliancePanel/AllianceTabButton");
	}

	/// <summary>
	/// Button indices follow AddTab order: 0 is the inbox and 1 is the outbox.
	/// </summary>
	private void UpdateTabsCounters()
	{
		var tabButton = _tabs.GetTabButton(0);
		tabButton.Counter = _incomingRequestsCount;
		tabButton.UpdateCounter();

		tabButton = _tabs.GetTabButton(1);
		tabButton.Counter = _outcomingRequestsCount;
		tabButton.UpdateCounter();
	}

	private void UserRequestsInfoHandler(Data.AllianceRequestEventData requests)
	{
		// Counts are rebuilt from the whole list on every event, so 3 requests and 2 invitations
		// show 3 and 2. Other message types are ignored.
		_incomingRequestsCount = _outcomingRequestsCount = 0;
		foreach (Data.AllianceRequestData data in requests.List)
		{
			if (data.Type == MessageType.RequestToAlliance)
			{
				_incomingRequestsCount++;
			}

			if (data.Type == MessageType.AllianceInvintation)
			{
				_outcomingRequestsCount++;
			}
		}

		UpdateTabsCounters();
	}
}
