/// <summary>
/// Provides panel content for enemy player infos.
/// </summary>
public class EnemyPlayerPanel : CaptionPanel
{
	/// <summary>
	/// Assigned in CreateControls; SetTab uses it, so SetTab only works after AddTabControl has
	/// run.
	/// </summary>
	private TabControl _tabs;

	public enum EnemyPlayerPanelTab
	{
		Info = 0,
		Hero = 1,
		Counselor = 2,
		Mail = 3
	}

	protected override void CreateControls()
	{
		DontCleanPanel = true;

		var userStatistics = GetData<Data.UserStatistic>("user");
		// Without "user" data the panel goes back and returns before base.CreateControls, so no
		// tabs are built.
		if (userStatistics == null)
		{
			PanelManager.Back();
			return;
		}
		var user = userStatistics.User;

		// Base stuff
		base.CreateControls();
		if (user != null)
		{
			Caption = DataHelper.GetUserName(user);
		}

		// Setup main tabs
		_tabs = AddTabControl();
		var statsTab = _tabs.AddTab(IoCSetup.Resolve<EnemyPlayerStatsControl>(), TabButtonIcons.Player);
		statsTab.Text = Language.Information_AboutOtherPlayers_Dialog.Tab_Player;

		// A null user is treated like another player, so the enemy tab set is shown.
		if (user == null || user.Id != CoreBase.Game.User.Id)
		{
			// Tabs for enemy players
			var heroTab = _tabs.AddTab(IoCSetup.Resolve<EnemyHeroTabControl>(userStatistics), TabButtonIcons.Hero);
			heroTab.Text = Language.Information_AboutOtherPlayers_Dialog.Tab_Hero;

			// The counselor tab is optional, which shifts the index of every tab after it.
			if (userStatistics.HasCounselor)
			{
				var counselorTab = _tabs.AddTab(IoCSetup.Resolve<EnemyCounselorTabControl>(userStatistics), TabButtonIcons.Counselors);
				counselorTab.Text = Language.ReportsMoreDetailed_Dialogs.Advisor;
			}

			var mailTab = _tabs.AddTab(IoCSetup.Resolve<EnemyPlayerMailControl>(userStatistics), TabButtonIcons.Mail);
			mailTab.Text = Language.Information_AboutOtherPlayers_Dialog.Tab_Mail;
		}
		else
		{
			// Tabs for own player
			var ownHeroTab = _tabs.AddTab(IoCSetup.Resolve<HeroContent>(), TabButtonIcons.Hero);
			ownHeroTab.Text = Language.Information_AboutOtherPlayers_Dialog.Tab_Hero;

			// The own counselor tab depends on the current city's active counselor, not on the
			// statistics passed in.
			var ownCounselor = CoreBase.Game.User.CurrentCity.ActiveCounselor;
			if (ownCounselor != null)
			{
				var ownCounselorTab = _tabs.AddTab(IoCSetup.Resolve<CounselorInfoTab>(ownCounselor.Id), TabButtonIcons.Counselors);
				ownCounselorTab.Text = Language.ReportsMoreDetailed_Dialogs.Advisor;
			}
		}

		// Handle which tab to show
		var selectedTab = GetData<EnemyPlayerPanelTab>("activeTab");
		switch (selectedTab)
		{
			case EnemyPlayerPanelTab.Info:
				SetTab(0);
				break;
			case EnemyPlayerPanelTab.Hero:
				SetTab(1);
				break;
			case EnemyPlayerPanelTab.Counselor:
				// Falls back to the player tab when HasCounselor is false.
				if (userStatistics.HasCounselor)
				{
					SetTab(2);
				}
				else
				{
					SetTab(0);
				}
				break;
			case EnemyPlayerPanelTab.Mail:
				if (user == null || user.Id != CoreBase.Game.User.Id)
				{
					// With a counselor the tabs are Player 0, Hero 1, Counselor 2 and Mail 3;
					// without one, Mail moves to index 2.
					SetTab(userStatistics.HasCounselor ? 3 : 2);
				}
				else
				{
					// The own player's tab set has no mail tab, so the player tab is shown
					// instead.
					SetTab(0);
				}
				break;
		}
	}

	/// <summary>
	/// Virtual so subclasses can supply their own tab control.
	/// </summary>
	protected virtual TabControl AddTabControl()
	{
		return AddChild<TabControl>(new TabControl());
	}

	protected virtual void SetTab(int index)
	{
		_tabs.SetSelectedIndex(index);
	}
}
