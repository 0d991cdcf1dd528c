/*
 * Backs a left-side HUD panel with bindable values for quest progress, task counts, competition
 * timers and the enabled state of three battle buttons. Init fills the counts once, subscribes
 * handlers to game managers, the view switcher, panel closing and city loading, and starts a
 * one-second loop that refreshes the countdown strings. Handlers recompute parts of this state and
 * may raise one of four popup events, each of which is skipped when there is no current user. Init
 * must run after CoreBase.Game, ViewSwitcher, PanelManager and CityView_v2 exist, because it reads
 * all of them without null checks.
 */
using System.Collections;
using System.Collections.Generic;
using static Bundles;
using UnityEngine;
using Data;
using DictionaryInfo;
using System;
using EZData;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine.Serialization;

// ReSharper disable CheckNamespace
public class LeftPanel : Context
{
	public LeftPanel()
	{

	}

	#region Properties

	/// <summary>
	/// Every bindable value uses the same pattern: a private readonly Property&lt;T&gt; is exposed
	/// once as the Property object for binding, and once as a plain property whose getter and
	/// setter go through GetValue and SetValue, so code and bindings share one store.
	/// </summary>
	private readonly Property<string> _privateCurrentQuestNameProperty = new Property<string>();

	public Property<string> CurrentQuestNameProperty
	{
		get { return this._privateCurrentQuestNameProperty; }
	}

	public string CurrentQuestName
	{
		get { return this.CurrentQuestNameProperty.GetValue(); }
		set { this.CurrentQuestNameProperty.SetValue(value); }
	}




	private readonly Property<int> _privateCompletedQuestsCountProperty = new Property<int>();

	public Property<int> CompletedQuestsCountProperty
	{
		get { return this._privateCompletedQuestsCountProperty; }
	}

	public int CompletedQuestsCount
	{
		get { return this.CompletedQuestsCountProperty.GetValue(); }
		set { this.CompletedQuestsCountProperty.SetValue(value); }
	}




	private readonly Property<int> _privateCompletedTasksCountProperty = new Property<int>();

	public Property<int> CompletedTasksCountProperty
	{
		get { return this._privateCompletedTasksCountProperty; }
	}

	public int CompletedTasksCount
	{
		get { return this.CompletedTasksCountProperty.GetValue(); }
		set { this.CompletedTasksCountProperty.SetValue(value); }
	}


	private readonly Property<int> _privateAvailableTasksCountProperty = new Property<int>();

	public Property<int> AvailableTasksCountProperty
	{
		get { return this._privateAvailableTasksCountProperty; }
	}

	public int AvailableTasksCount
	{
		get { return this.AvailableTasksCountProperty.GetValue(); }
		set { this.AvailableTasksCountProperty.SetValue(value); }
	}




	/// <summary>
	/// Holds the texture for the recommended quest's icon. UpdateQuestIcon sets it to null when no
	/// quest is recommended, and otherwise sets it when the async load completes.
	/// </summary>
	private readonly Property<Texture2D> _privateImageProperty = new Property<Texture2D>();

	public Property<Texture2D> IconImageProperty
	{
		get { return this._privateImageProperty; }
	}

	public Texture2D IconImage
	{
		get { return this.IconImageProperty.GetValue(); }
		set { this.IconImageProperty.SetValue(value); }
	}




	/// <summary>
	/// UpdateData rewrites this every second from TaskManager.Time, formatted by SecondsToString
	/// with a space separator.
	/// </summary>
	private readonly Property<string> _privateTasksRefreshTimeProperty = new Property<string>();

	public Property<string> TasksRefreshTimeProperty
	{
		get { return this._privateTasksRefreshTimeProperty; }
	}

	public string TasksRefreshTime
	{
		get { return this.TasksRefreshTimeProperty.GetValue(); }
		set { this.TasksRefreshTimeProperty.SetValue(value); }
	}




	private readonly Property<GameObject> _privateQuestButtonGameObjectProperty = new Property<GameObject>();

	public Property<GameObject> QuestButtonGameObjectProperty
	{
		get { return this._privateQuestButtonGameObjectProperty; }
	}

	public GameObject QuestButtonGameObject
	{
		get { return this.QuestButtonGameObjectProperty.GetValue(); }
		set { this.QuestButtonGameObjectProperty.SetValue(value); }
	}

	/// <summary>
	/// Path of the icon most recently requested. UpdateQuestIcon compares against it to skip
	/// reloading the same icon, and the load callback compares against it to drop textures that are
	/// no longer current.
	/// </summary>
	private string _iconPath = string.Empty;
	
	/// <summary>
	/// Number of started GoldenBox competitions. UpdateCompetitionData recounts it, and it runs
	/// every second through UpdateData.
	/// </summary>
	private readonly Property<int> _privateItemCountProperty = new Property<int>();

	
	public Property<int> ItemCountProperty
	{
		get { return this._privateItemCountProperty; }
	}

	public int ItemCount
	{
		get { return this.ItemCountProperty.GetValue(); }
		set { this.ItemCountProperty.SetValue(value); }
	}




	/// <summary>
	/// True only while a kingdom competition is active and the view is World or Kingdoms (see
	/// UpdateKingdomsBattleButton).
	/// </summary>
	private readonly Property<bool> _privateKingdomsBattleEnableProperty = new Property<bool>();

	public Property<bool> KingdomsBattleEnableProperty
	{
		get { return this._privateKingdomsBattleEnableProperty; }
	}

	public bool KingdomsBattleEnable
	{
		get { return this.KingdomsBattleEnableProperty.GetValue(); }
		set
		{
			this.KingdomsBattleEnableProperty.SetValue(value);
		}
	}




	/// <summary>
	/// UpdateData switches this between the battle and revenge strings depending on the active
	/// competition's type. CityLoadedHandler resets it to the battle string.
	/// </summary>
	private readonly Property<string> _privateKingdomsBattleLabelProperty = new Property<string>();

	public Property<string> KingdomsBattleLabelProperty
	{
		get { return this._privateKingdomsBattleLabelProperty; }
	}

	public string KingdomsBattleLabel
	{
		get { return this.KingdomsBattleLabelProperty.GetValue(); }
		set { this.KingdomsBattleLabelProperty.SetValue(value); }
	}




	private readonly Property<string> _privateKingdomsBattleFinishTimeProperty = new Property<string>();

	public Property<string> KingdomsBattleFinishTimeProperty
	{
		get { return this._privateKingdomsBattleFinishTimeProperty; }
	}

	public string KingdomsBattleFinishTime
	{
		get { return this.KingdomsBattleFinishTimeProperty.GetValue(); }
		set { this.KingdomsBattleFinishTimeProperty.SetValue(value); }
	}




	/// <summary>
	/// True when the remaining seconds from DataHelper.GetNotCompletedCompetitions are above zero.
	/// </summary>
	private readonly Property<bool> _privateShowCompetitionTimerProperty = new Property<bool>();

	public Property<bool> ShowCompetitionTimerProperty
	{
		get { return this._privateShowCompetitionTimerProperty; }
	}

	public bool ShowCompetitionTimer
	{
		get { return this.ShowCompetitionTimerProperty.GetValue(); }
		set { this.ShowCompetitionTimerProperty.SetValue(value); }
	}




	private readonly Property<string> _privateCompetitionTimeProperty = new Property<string>();

	public Property<string> CompetitionTimeProperty
	{
		get { return this._privateCompetitionTimeProperty; }
	}

	public string CompetitionTime
	{
		get { return this.CompetitionTimeProperty.GetValue(); }
		set { this.CompetitionTimeProperty.SetValue(value); }
	}




	/// <summary>
	/// True when the user has no recommended quest. InvokeQuestPopup returns early while this is
	/// set.
	/// </summary>
	private readonly Property<bool> _privateIsAllQuestsFinishedProperty = new Property<bool>();

	public Property<bool> IsAllQuestsFinishedProperty
	{
		get { return this._privateIsAllQuestsFinishedProperty; }
	}

	public bool IsAllQuestsFinished
	{
		get { return this.IsAllQuestsFinishedProperty.GetValue(); }
		set { this.IsAllQuestsFinishedProperty.SetValue(value); }
	}




	/// <summary>
	/// BuildingsChangedHandler sets this to castle level below 16, so level 15 gives true and level
	/// 16 gives false.
	/// </summary>
	private readonly Property<bool> _privateShowQuestsPopupProperty = new Property<bool>();

	public Property<bool> ShowQuestsPopupProperty
	{
		get { return this._privateShowQuestsPopupProperty; }
	}

	public bool ShowQuestsPopup
	{
		get { return this.ShowQuestsPopupProperty.GetValue(); }
		set { this.ShowQuestsPopupProperty.SetValue(value); }
	}




	private readonly Property<bool> _privateAllianceBattleEnabledProperty = new Property<bool>();

	public Property<bool> AllianceBattleEnabledProperty
	{
		get { return this._privateAllianceBattleEnabledProperty; }
	}

	public bool AllianceBattleEnabled
	{
		get { return this.AllianceBattleEnabledProperty.GetValue(); }
		set { this.AllianceBattleEnabledProperty.SetValue(value); }
	}




	private readonly Property<string> _privateAllianceBattleFinishTimeProperty = new Property<string>();

	public Property<string> AllianceBattleFinishTimeProperty
	{
		get { return this._privateAllianceBattleFinishTimeProperty; }
	}

	public string AllianceBattleFinishTime
	{
		get { return this.AllianceBattleFinishTimeProperty.GetValue(); }
		set { this.AllianceBattleFinishTimeProperty.SetValue(value); }
	}




	/// <summary>
	/// True only when an active throne competition exists and the view is World; the Kingdoms view
	/// does not count here.
	/// </summary>
	private readonly Property<bool> _privateThroneBattleEnabledProperty = new Property<bool>();

	public Property<bool> ThroneBattleEnabledProperty
	{
		get { return this._privateThroneBattleEnabledProperty; }
	}

	public bool ThroneBattleEnabled
	{
		get { return this.ThroneBattleEnabledProperty.GetValue(); }
		set { this.ThroneBattleEnabledProperty.SetValue(value); }
	}




	private readonly Property<string> _privateThroneBattleFinishTimeProperty = new Property<string>();

	public Property<string> ThroneBattleFinishTimeProperty
	{
		get { return this._privateThroneBattleFinishTimeProperty; }
	}

	public string ThroneBattleFinishTime
	{
		get { return this.ThroneBattleFinishTimeProperty.GetValue(); }
		set { this.ThroneBattleFinishTimeProperty.SetValue(value); }
	}




	/// <summary>
	/// ViewSwitcherOnChanged picks one of three offsets according to the current view type.
	/// </summary>
	private readonly Property<Vector3> _privateTopLeftOffsetPositionProperty = new Property<Vector3>();

	public Property<Vector3> TopLeftOffsetPositionProperty
	{
		get { return this._privateTopLeftOffsetPositionProperty; }
	}

	public Vector3 TopLeftOffsetPosition
	{
		get { return this.TopLeftOffsetPositionProperty.GetValue(); }
		set { this.TopLeftOffsetPositionProperty.SetValue(value); }
	}

	#endregion

	#region Instance

	/// <summary>
	/// These four events are raised only by the matching Invoke* methods below, and each passes
	/// EventArgs.Empty.
	/// </summary>
	public event EventHandler QuestPopuped;

	public event EventHandler KingdomsBattlePopuped;

	public event EventHandler AllianceBattlePopuped;

	public event EventHandler ThroneBattlePopuped;

	#endregion

	public void OpenQuestList()
	{
		PanelManager.OpenQuestList();
	}

	public void OpenTasksPanel()
	{
		PanelManager.OpenTasksPanel();
	}

	public void OpenEventsPanel()
	{
		PanelManager.OpenEventsListPanel();
	}

	/// <summary>
	/// Does nothing unless a kingdom competition is active. This method opens the panel by
	/// competition id, whereas OpenThroneBattle passes the competition's TimerId.
	/// </summary>
	public void OpenKingdomsBattle()
	{
		if (!CoreBase.Game.CompetitionsManager.KingdomCompetitionIsActive())
			return;

		PanelManager.OpenEventInfoPanel(CoreBase.Game.CompetitionsManager.ActiveKingdomBattleCompetitionId);
	}

	public void OpenThroneBattle()
	{
		CompetitionData competition = CoreBase.Game.CompetitionsManager.ActiveThroneCompetition;

		if (competition != null)
			PanelManager.OpenEventInfoPanel(competition.TimerId);
	}

	public void OpenEmperorKingdomInfo()
	{
		PanelManager.OpenEmperorKingdomInfo();
	}

	#region QuestPopup

	/// <summary>
	/// Raises QuestPopuped only when fast mode is off, a user exists, quests remain, and
	/// ShowQuestsPopup is true.
	/// </summary>
	protected void InvokeQuestPopup()
	{
		if (CoreBase.Game.IsFast)
			return;

		if (CoreBase.Game.User == null)
			return;

		if (this.IsAllQuestsFinished || !this.ShowQuestsPopup)
			return;

		// Copying the delegate into a local means a subscriber removed between the null check and
		// the call cannot make the call throw.
		EventHandler handler = QuestPopuped;
		if (null != handler) handler(this, EventArgs.Empty);
	}

	#endregion

	#region KingdomsBattlePopup

	protected void InvokeKingdomsBattlePopup()
	{
		if (CoreBase.Game.User == null)
			return;

		EventHandler handler = KingdomsBattlePopuped;
		if (null != handler) handler(this, EventArgs.Empty);
	}

	#endregion

	/// <summary>
	/// Counts and button states are computed before any subscription. The button updates run with
	/// showPopup at its default of true, so Init can raise battle popups right away when the view
	/// is World or Kingdoms. Calling Init twice would subscribe every handler twice and start a
	/// second update loop.
	/// </summary>
	public void Init()
	{
		this.CompletedTasksCount = DataHelper.GetCompletedTasksCount();
		this.AvailableTasksCount = DataHelper.GetAvailableTasksCount();
		this.UpdateCompetition();
		this.UpdateKingdomsBattleButton();
		this.UpdateAllianceBattleButton();
		this.UpdateThroneBattleButton();

		CoreBase.Game.VipStatusManager.Changed += this.VipChangedHandler;
		CoreBase.Game.UserManager.UserChanged += this.UserManagerOnUserChanged;
		CoreBase.Game.QuestManager.Changed += this.QuestManagerOnChanged;
		CoreBase.Game.TaskManager.Changed += this.TaskManagerOnChangedHandler;
		CoreBase.Game.TaskManager.Refresh += this.TaskManagerRefreshHandler;
		CoreBase.Game.CompetitionsManager.Changed += this.CompetitionChangedHandler;
		ViewSwitcher.Instance.Changed += this.ViewSwitcherOnChanged;
		PanelManager.Instance.PanelClosed += this.OnPanelClosed;
		CityView_v2.Instance.CityLoaded += this.CityLoadedHandler;
		CoreBase.Game.CompetitionsManager.Added += this.CompetitionEventsAddedHandler;
		CoreBase.Game.CompetitionsManager.Deleted += this.CompetitionEventsDeletedHandler;
		CoreBase.Game.BuildingManager.Changed += this.BuildingsChangedHandler;
		// The loop runs as a coroutine hosted by PanelManager.Instance, because this context is
		// not itself a MonoBehaviour.
		PanelManager.Instance.StartCoroutine(this.UpdateCoroutine());
	}


	/// <summary>
	/// The event arguments are ignored. The handler reads User.CurrentCity.Castle.Level directly,
	/// so it assumes a user and city are present whenever buildings change.
	/// </summary>
	private void BuildingsChangedHandler(UpdateTypes v1, int v2, List<string> v3)
	{
		this.ShowQuestsPopup = CoreBase.Game.User.CurrentCity.Castle.Level < 16;
	}
	

	private void CompetitionEventsDeletedHandler(CompetitionData competition)
	{
		this.UpdateCompetitionData();
	}

	/// <summary>
	/// Both additions and deletions lead to a full recount rather than an incremental change to
	/// ItemCount.
	/// </summary>
	private void CompetitionEventsAddedHandler(List<int> v)
	{
		this.UpdateCompetitionData();
	}

	
	/// <summary>
	/// Counts competitions that are both GoldenBox and Started. For example, three GoldenBox
	/// entries with one Started and two others give an ItemCount of 1. With no user, ItemCount is
	/// left unchanged.
	/// </summary>
	private void UpdateCompetitionData()
	{
		if (CoreBase.Game.User == null)
			return;

		int count = 0;
		foreach (KeyValuePair<int, CompetitionData> item in CoreBase.Game.User.Competitions)
		{
			if (item.Value.CompetitionsType == CompetitionsType.GoldenBox && item.Value.CompetitionStatus == CompetitionStatus.Started)
				count++;
		}

		this.ItemCount = count;
	}
	
	/// <summary>
	/// Unsubscribes itself after its first call, so only the first user change refreshes the quest
	/// icon through this path.
	/// </summary>
	private void UserManagerOnUserChanged()
	{
		this.UpdateQuestIcon();
		CoreBase.Game.UserManager.UserChanged -= this.UserManagerOnUserChanged;
	}

	/// <summary>
	/// The label is reset on every city load, but the quest popup is attempted only when the
	/// current view is City.
	/// </summary>
	private void CityLoadedHandler()
	{
		this.KingdomsBattleLabel = Language.KingdomsWar.KingdomsBattle_Plashka;

		if (ViewSwitcher.Instance.CurrentViewType != GUILocationType.City)
			return;

		this.InvokeQuestPopup();
	}

	/// <summary>
	/// Closing a DynamicDialog is ignored. Closing any other control schedules the delayed
	/// quest-popup check.
	/// </summary>
	private void OnPanelClosed(DynamicControl dynamicControl)
	{
		if (dynamicControl is DynamicDialog)
			return;
		PanelManager.Instance.StartCoroutine(this.QuestPopupTimeout());
	}

	/// <summary>
	/// Cases fall through deliberately: World and Kingdoms share one offset, AllianceCity has its
	/// own, and every other view uses the default.
	/// </summary>
	private void ViewSwitcherOnChanged()
	{
		switch (ViewSwitcher.Instance.CurrentViewType)
		{
			case GUILocationType.World:
			case GUILocationType.Kingdoms:
				this.TopLeftOffsetPosition = new Vector3(-7f, 20f);
				break;
			case GUILocationType.AllianceCity:
				this.TopLeftOffsetPosition = new Vector3(-3f, -15f);
				break;
				default:
				this.TopLeftOffsetPosition = new Vector3(-3f, 5f);
				break;
		}

		// The updates here pass showPopup true, so entering World or Kingdoms can raise the
		// kingdom and alliance popups, and entering World can raise the throne popup.
		this.UpdateKingdomsBattleButton(true);
		this.UpdateAllianceBattleButton(true);
		this.UpdateThroneBattleButton(true);

		if (ViewSwitcher.Instance.CurrentViewType != GUILocationType.City)
			return;

		this.InvokeQuestPopup();
	}

	/// <summary>
	/// The icon and counts refresh on every quest change, but the popup is attempted only for the
	/// Update change type.
	/// </summary>
	private void QuestManagerOnChanged(QuestEventData questEventData, QuestChangedType type)
	{
		this.UpdateQuestIcon();

		if (type == QuestChangedType.Update)
			this.InvokeQuestPopup();
	}


	/// <summary>
	/// Reads User.Quests directly, so a user must exist. The completed count excludes quest 986:
	/// five completed quests including 986 give 4, and five without it give 5.
	/// </summary>
	private void UpdateQuestIcon()
	{
		
		CurrentQuests quests = CoreBase.Game.User.Quests;

		this.IsAllQuestsFinished = quests.Recommended == null;
		this.CompletedQuestsCount = quests.Completed.Count;

		foreach(QuestBase quest in quests.Completed)
		{
			// Only the first matching entry is subtracted, because the loop breaks after it.
			if(quest.Id == 986)
			{
				this.CompletedQuestsCount--;

				break;
			}
		}

		if (quests.Recommended == null)
		{
			this.IconImage = null;
			return;
		}

		// The display name is looked up in the localized quest-name table by the recommended
		// quest's id, then converted with Helper.LocalizedToNGUIString.
		this.CurrentQuestName = Helper.LocalizedToNGUIString((string)Language.Quests.Screen_QuestsName[quests.Recommended.Id]);

		string currentIconPath = quests.Recommended.Icon;

		// When the path is unchanged, nothing is unloaded or reloaded, and the current texture
		// stays.
		if (this._iconPath == currentIconPath)
			return;

		// The previous asset is released before _iconPath moves to the new path.
		Textures.UnloadAsset(this._iconPath, UnloadType.NormalSkipUnload);
		this._iconPath = currentIconPath;
		// The load is asynchronous. The callback applies the texture only if _iconPath still
		// equals the path captured here, so a late result for an older quest cannot overwrite a
		// newer icon.
		Textures.Load(new LoadWaiter<Texture2D>
			{
				Preload = false,
				sender = this,
				Callback = (Texture2D texture) =>
				{
					if (this._iconPath == currentIconPath)
						this.IconImageProperty.SetValue(texture);
				}
			}, this._iconPath);
	}

	/// <summary>
	/// Waits half a second after a panel closes, then raises the quest popup only if no panel is
	/// visible.
	/// </summary>
	private IEnumerator QuestPopupTimeout()
	{
		yield return new WaitForSeconds(0.5f);

		if (!PanelManager.Instance.IsAnyPanelVisible)
			this.InvokeQuestPopup();
	}

	/// <summary>
	/// Same half-second delay and visibility check as QuestPopupTimeout, but for the kingdom battle
	/// popup.
	/// </summary>
	private IEnumerator KingdomsBattlePopupTimeout()
	{
		yield return new WaitForSeconds(0.5f);

		if (!PanelManager.Instance.IsAnyPanelVisible)
			this.InvokeKingdomsBattlePopup();
	}




	/// <summary>
	/// This handler and the two task handlers below all recompute both task counts from DataHelper,
	/// so a VIP change, a task change or a refresh gives the same result.
	/// </summary>
	private void VipChangedHandler(VipStatusData data)
	{
		this.CompletedTasksCount = DataHelper.GetCompletedTasksCount();
		this.AvailableTasksCount = DataHelper.GetAvailableTasksCount();
	}

	private void TaskManagerOnChangedHandler(UpdateTypes type, List<string> keys)
	{
		this.CompletedTasksCount = DataHelper.GetCompletedTasksCount();
		this.AvailableTasksCount = DataHelper.GetAvailableTasksCount();
	}

	private void TaskManagerRefreshHandler()
	{
		this.CompletedTasksCount = DataHelper.GetCompletedTasksCount();
		this.AvailableTasksCount = DataHelper.GetAvailableTasksCount();
	}

	/// <summary>
	/// Loops with no exit condition: it updates once per second until its host stops running
	/// coroutines.
	/// </summary>
	private IEnumerator UpdateCoroutine()
	{
		while (true)
		{
			this.UpdateData();

			yield return new WaitForSeconds(1f);
		}
	}

	/// <summary>
	/// Refreshes every countdown string. The kingdom and alliance blocks require a user; the throne
	/// block requires only an active throne competition.
	/// </summary>
	private void UpdateData()
	{
		this.TasksRefreshTime = CoreBase.Game.TaskManager.Time.SecondsToString(" ");

		this.UpdateCompetition();

		// A type other than KingdomsBattle or KingdomConflict leaves the label unchanged, but the
		// finish time is still written.
		if (CoreBase.Game.User != null && CoreBase.Game.CompetitionsManager.KingdomCompetitionIsActive())
		{
			CompetitionData competition = CoreBase.Game.CompetitionsManager.ActiveKingdomBattleCompetition;
			if (competition.CompetitionsType == CompetitionsType.KingdomsBattle)
				this.KingdomsBattleLabel = Language.KingdomsWar.KingdomsBattle_Plashka;
			if (competition.CompetitionsType == CompetitionsType.KingdomConflict)
				this.KingdomsBattleLabel = Language.KingdomsWar.KingdomsBattle_Revenge;
			this.KingdomsBattleFinishTime = competition.RemainingTime.SecondsToString(" ");
		}

		if (CoreBase.Game.User != null && AllianceBattleHelper.GetSuitable().IsActive())
		{
			this.AllianceBattleFinishTime = AllianceBattleHelper.GetSuitable().Competition.RemainingTime.SecondsToString(" ");
		}

		CompetitionData throneCompetition = CoreBase.Game.CompetitionsManager.ActiveThroneCompetition;
		if (throneCompetition != null)
		{
			this.ThroneBattleFinishTime = throneCompetition.RemainingTime.SecondsToString(" ");
		}
	}



	/// <summary>
	/// Passes false, so competition changes update the button states without raising any popups.
	/// </summary>
	private void CompetitionChangedHandler()
	{
		this.UpdateCompetition();
		this.UpdateKingdomsBattleButton(false);
		this.UpdateAllianceBattleButton(false);
		this.UpdateThroneBattleButton(false);
	}

	/// <summary>
	/// The time is in seconds. A value of 0 hides the timer but is still formatted into
	/// CompetitionTime. ItemCount is recounted here on every call.
	/// </summary>
	private void UpdateCompetition()
	{
		double time = DataHelper.GetNotCompletedCompetitions();

		this.ShowCompetitionTimer = time > 0;
		this.CompetitionTime = time.SecondsToString(" ");

		this.UpdateCompetitionData();
	}

	/// <summary>
	/// The popup depends only on showPopup and the view type, not on whether a kingdom competition
	/// is active. It is raised in World or Kingdoms even when the button is disabled.
	/// </summary>
	private void UpdateKingdomsBattleButton(bool showPopup = true)
	{
		this.KingdomsBattleEnable = CoreBase.Game.CompetitionsManager.KingdomCompetitionIsActive() && (ViewSwitcher.Instance.CurrentViewType == GUILocationType.World || ViewSwitcher.Instance.CurrentViewType == GUILocationType.Kingdoms);

		if (showPopup)
		{
			if (ViewSwitcher.Instance.CurrentViewType == GUILocationType.World || ViewSwitcher.Instance.CurrentViewType == GUILocationType.Kingdoms)
				this.InvokeKingdomsBattlePopup();
		}
	}

	/// <summary>
	/// Same rules as the kingdom button, with activity taken from
	/// AllianceBattleHelper.GetSuitable(). The popup again ignores the enabled flag.
	/// </summary>
	private void UpdateAllianceBattleButton(bool showPopup = true)
	{
		this.AllianceBattleEnabled = AllianceBattleHelper.GetSuitable().IsActive() && (ViewSwitcher.Instance.CurrentViewType == GUILocationType.World || ViewSwitcher.Instance.CurrentViewType == GUILocationType.Kingdoms);

		if (showPopup)
		{
			if (ViewSwitcher.Instance.CurrentViewType == GUILocationType.World || ViewSwitcher.Instance.CurrentViewType == GUILocationType.Kingdoms)
				this.InvokeAllianceBattlePopup();
		}
	}

	protected void InvokeAllianceBattlePopup()
	{
		if (CoreBase.Game.User == null)
			return;

		EventHandler handler = AllianceBattlePopuped;
		if (null != handler) handler(this, EventArgs.Empty);
	}

	/// <summary>
	/// Does nothing unless the suitable alliance battle is active, then opens the event panel by
	/// that battle's CompetitionId.
	/// </summary>
	public void OpenAllianceBattle()
	{
		if (!AllianceBattleHelper.GetSuitable().IsActive())
			return;

		PanelManager.OpenEventInfoPanel(AllianceBattleHelper.GetSuitable().CompetitionId);
	}

	/// <summary>
	/// Unlike the other two buttons, the throne button and its popup respond only to the World
	/// view.
	/// </summary>
	private void UpdateThroneBattleButton(bool showPopup = true)
	{
		CompetitionData competition = CoreBase.Game.CompetitionsManager.ActiveThroneCompetition;

		this.ThroneBattleEnabled = competition != null && ViewSwitcher.Instance.CurrentViewType == GUILocationType.World;

		if (showPopup && ViewSwitcher.Instance.CurrentViewType == GUILocationType.World)
			this.InvokeThroneBattlePopup();
	}

	protected void InvokeThroneBattlePopup()
	{
		if (CoreBase.Game.User == null)
			return;

		EventHandler handler = ThroneBattlePopuped;
		if (null != handler) handler(this, EventArgs.Empty);
	}
}
