using Data;

/// <summary>
/// The clan screen. A clan member sees the clan's menu, the clan list, the requests (its leaders)
/// and the members; a player without a clan sees the clan list, founding a clan and the requests.
/// Joining or leaving a clan builds the screen again.
/// </summary>
public class AlliancePanel : CaptionPanel
{
	private TabControl _tabs;

	protected override void CreateControls()
	{
		DontCleanPanel = true;
		base.CreateControls();
		BuildTabs();
		CoreBase.Game.AllianceManager.AllianceChanged += AllianceChangedHandler;
	}

	private void BuildTabs()
	{
		_tabs = new TabControl(null);
		AddChild(_tabs);
		TabButton button;
		if (CoreBase.Game.User.HasAlliance())
		{
			var alliance = CoreBase.Game.User.Alliance;
			Caption = string.Format("[{0}] {1}", alliance.Tag, alliance.Name);
			button = _tabs.AddTab(IoCSetup.Resolve<MyAllianceTabControl>(), TabButtonIcons.MyAlliances);
			button.Text = Language.Alliance_PlayerIn_Dialog.Tab_MyClan;
			button = _tabs.AddTab(IoCSetup.Resolve<AlliancesListControl>(false), TabButtonIcons.ListAlliances);
			button.Text = Language.Alliance_PlayerIn_Dialog.Tab_ListOfClans;
			if (CoreBase.Game.User.IsAllianceLeaderOrRang4)
			{
				button = _tabs.AddTab(IoCSetup.Resolve<RequestsTabControl>(), TabButtonIcons.Request);
				button.Text = Language.Alliance_PlayerIn_Dialog.ApplicationsForMembership;
			}
			button = _tabs.AddTab(IoCSetup.Resolve<AllianceMembersTabControl>(), TabButtonIcons.StructureAlliances);
			button.Text = Language.Alliance_PlayerIn_Dialog.Tab_ClanMembers;
		}
		else
		{
			Caption = Language.Common.Alliance;
			button = _tabs.AddTab(IoCSetup.Resolve<AlliancesListControl>(true), TabButtonIcons.ListAlliances);
			button.Text = Language.Alliance_PlayerNotIn_Dialog.Tab_SearchClans;
			button = _tabs.AddTab(IoCSetup.Resolve<CreateAllianceTabControl>(), TabButtonIcons.Create);
			button.Text = Language.Alliance_PlayerNotIn_Dialog.Tab_CreateClan;
			button = _tabs.AddTab(IoCSetup.Resolve<RequestsTabControl>(), TabButtonIcons.Request);
			button.Text = Language.Alliance_PlayerNotIn_Dialog.Tab_Requests;
		}
		_tabs.SetSelectedIndex(Data != null ? Data.Get<int>("tabIndex") : 0, false);
	}

	public override void Clean()
	{
		CoreBase.Game.AllianceManager.AllianceChanged -= AllianceChangedHandler;
		base.Clean();
	}

	private void AllianceChangedHandler(UpdateTypes type)
	{
		if (type == UpdateTypes.Update)
		{
			return;
		}
		// Joining or leaving changes every tab. The old tabs' text inputs leave the scene first:
		// the tabs are destroyed only at the frame's end, and the new clan search takes the
		// scene's one text input as its own.
		foreach (UIInputEx input in _tabs.Instance.GetComponentsInChildren<UIInputEx>())
		{
			input.gameObject.SetActive(false);
		}
		_tabs.Clean();
		BuildTabs();
		Update();
	}
}
