/*
 * Builds the full chat dialog as a scrollable set of tabs. The common and alliance tabs always
 * appear. An enemy or throne kingdom tab is added depending on the city phantom, and a chief tab
 * only for an alliance leader whose kingdom is in the kingdom battle. Tabs are rebuilt on game
 * start and torn down on game stop, and the panel closes itself on any phantom change or when a
 * throne competition finishes in a throne kingdom. Tab changes write the same selected-room
 * preference that ChatMiniPanel reads.
 */
using UnityEngine;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;

public class ChatPanel : CaptionPanel
{
	private ScrollableTabControl _tabs;

	private CommonChatTab _commonTab;

	private AllianceChatTab _allianceTab;

	private CompetitionChatTab _competitionTab;

	private BaseChatTab _enemyKingdomTab;

	protected override void CreateControls()
	{
		base.CreateControls();
		DontCleanPanel = true;
		base.Caption = Language.Chat_Dialog.Win_Name;
		CreateTabs();
		CoreBase.Game.CompetitionsManager.Changed += CompetitionUpdatedHandler;
		CoreBase.Game.CityManager.CityPhantomChanged += CityPhantomChangedHandler;
		CoreBase.Game.GameStarted += GameStartedHandler;
		CoreBase.Game.GameStopped += GameStoppedHandler;
	}

	/// <summary>
	/// Drops the game event subscriptions added in CreateControls.
	/// </summary>
	public override void Clean()
	{
		base.Clean();
		CoreBase.Game.CompetitionsManager.Changed -= CompetitionUpdatedHandler;
		CoreBase.Game.CityManager.CityPhantomChanged -= CityPhantomChangedHandler;
		CoreBase.Game.GameStarted -= GameStartedHandler;
		CoreBase.Game.GameStopped -= GameStoppedHandler;
	}

	private void GameStartedHandler()
	{
		CreateTabs();
	}

	private void GameStoppedHandler()
	{
		CleanTabs();
	}

	private void CreateTabs()
	{
		_tabs = AddChild(IoCSetup.Resolve<ScrollableTabControl>(), -1);
		_commonTab = IoCSetup.Resolve<CommonChatTab>();
		TabButton tabButton = _tabs.AddTab(_commonTab, TabButtonIcons.Chat, null);
		tabButton.Text = Language.Chat_Dialog.Tab_All;
		bool flag = CoreBase.Game.User.CurrentCity.CityPhantom != null && !AllianceBattleHelper.GetSuitable().IsActive();
		bool flag2 = CoreBase.Game.User.CurrentCity.CityPhantom != null && DataHelper.IsThroneKingdom(CoreBase.Game.User.CurrentCity.KingdomId);
		flag &= !flag2;
		// A phantom in a throne kingdom adds the throne tab. A phantom elsewhere with no active
		// alliance battle adds the enemy tab. In both cases the first tab is relabelled as the
		// user's own kingdom. Tab order is common, then the kingdom tab, then alliance, then
		// chief.
		if (flag || flag2)
		{
			tabButton.Text = Language.Chat_Dialog.Tab_MyKingdom;
			if (flag2)
			{
				_enemyKingdomTab = new ThroneBattleKingdomChatTab();
				tabButton = _tabs.AddTab(_enemyKingdomTab, TabButtonIcons.ThroneEmperorChat, null);
				tabButton.Text = Language.EmperorKingdom.NameKingdom;
			}
			else
			{
				_enemyKingdomTab = new EnemyKingdomChatTab();
				tabButton = _tabs.AddTab(_enemyKingdomTab, TabButtonIcons.EnemyKingdomChat, null);
				tabButton.Text = Language.Chat_Dialog.Tab_EnemyKingdom;
			}
		}
		_allianceTab = IoCSetup.Resolve<AllianceChatTab>();
		tabButton = _tabs.AddAllianceTab(_allianceTab, TabButtonIcons.ChatAlliance, null);
		tabButton.Text = Language.Chat_Dialog.Tab_Alliance;
		CompetitionData value;
		CoreBase.Game.User.Competitions.TryGetValue(CoreBase.Game.CompetitionsManager.KingdomBattleCompetitionId, out value);
		if (value != null && CoreBase.Game.CompetitionsManager.KingdomCompetitionIsMember(value) && CoreBase.Game.User.Alliance != null && CoreBase.Game.User.Alliance.Leader.Id == CoreBase.Game.User.Id)
		{
			_competitionTab = IoCSetup.Resolve<CompetitionChatTab>();
			tabButton = _tabs.AddTab(_competitionTab, TabButtonIcons.CompetitionChat, null);
			tabButton.Text = Language.Chat_Dialog.Tab_Chief;
		}
		// The saved room's tab is selected.
		int @int = PlayerPrefs.GetInt("activeChat");
		// When the saved room has no tab, such as the competition room without the chief tab,
		// FindIndex gives -1. The change handler is attached only after this initial selection.
		_tabs.SetSelectedIndex(_tabs.GetChilds<BaseChatTab>().FindIndex(tab => tab.RoomType == (ChatRoomType)@int), false);
		_tabs.Changed += TabChangedHandler;
	}

	private void CleanTabs()
	{
		if (_tabs != null)
		{
			// The handler is detached before cleaning, and every tab reference is cleared so the
			// next CreateTabs starts from scratch.
			_tabs.Changed -= TabChangedHandler;
			_tabs.Clean();
			_tabs = null;
		}
		_commonTab = null;
		_allianceTab = null;
		_competitionTab = null;
		_enemyKingdomTab = null;
	}

	private void TabChangedHandler()
	{
		UIChatInput.Current = null;
		// Also saves the room under "activeChat", so ChatMiniPanel restores the same room.
		CoreBase.Game.ChatManager.SelectedChat = ((BaseChatTab)_tabs.SelectedContent).RoomType;
		PlayerPrefs.SetInt("activeChat", (int)CoreBase.Game.ChatManager.SelectedChat);
	}

	private void CompetitionUpdatedHandler()
	{
		CompetitionData throneActivatorCompetition = CoreBase.Game.CompetitionsManager.ThroneActivatorCompetition;
		// Closes only when the throne activator competition has finished while the user's city is
		// in a throne kingdom.
		if (throneActivatorCompetition != null && throneActivatorCompetition.CompetitionStatus == CompetitionStatus.Finished && DataHelper.IsThroneKingdom(CoreBase.Game.User.CurrentCity.Point))
		{
			PanelManager.Close(this);
		}
	}

	private void CityPhantomChangedHandler()
	{
		// The kingdom tab was chosen from the phantom state at build time, so any change closes
		// the panel.
		PanelManager.Close(this);
	}
}
