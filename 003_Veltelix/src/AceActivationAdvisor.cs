/*
 * Walks the player through a scripted pantheon tutorial. The player opens the pantheon panel,
 * switches to its aces list tab and picks ace TUTORIAL_ACE_ID. If that ace is not owned they press
 * its improve button, then activate it, switch to the pantheon tab and read the closing dialogs.
 * Each step shows a dialog or spotlights one widget, then subscribes a one-shot handler to a
 * panel, tab or ace-manager event; that handler unsubscribes itself and calls the next step. Every
 * exit, normal or not, goes through Stop, which detaches all handlers the steps may have added and
 * resets the tutorial screen. IsAllStepsDone turns true once quest 991 is no longer active, and
 * the advisor closes that quest itself when an ace is active or the ace's price check fails.
 */
using UnityEngine;
using System.Collections.Generic;
using Data;
using DictionaryInfo;
using EZData;
using Facebook.MiniJSON;
using Braredex.Vikings.Server.API.Dictionary;

public class AceActivationAdvisor : Advisor
{
	/// <summary>
	/// Set by Start and cleared by Stop; the callbacks deferred by one frame check it so they do
	/// nothing once the run has ended.
	/// </summary>
	public bool IsStarted { get; private set; }
	/// <summary>
	/// True for any quest 991 status other than Active, including after CloseActivationQuest has
	/// closed it.
	/// </summary>
	public bool IsAllStepsDone { get { return IsActivationQuestClosed(); } }
	public const int TUTORIAL_ACE_ID = 9;

	/// <summary>
	/// Tab control of the open pantheon building panel, kept so Stop can detach both tab-change
	/// handlers; Stop clears it.
	/// </summary>
	private TabControl _tabControl;
	/// <summary>
	/// Set just before PanelManager.Back closes the ace panel, so InternalPanelClosedHandler
	/// continues to the pantheon tab step instead of stopping.
	/// </summary>
	private bool _waitAcePanelClosedToStartPantheonTutorial;

	private bool IsActivationQuestClosed()
	{
		return CoreBase.Game.User.Quests.GetQuestStatus(991) != QuestStatus.Active;
	}

	private void CloseActivationQuest()
	{
		// Skips the server request when the local quest status is already not Active.
		if(IsActivationQuestClosed())
		{
			return;
		}
		CoreBase.Server.Quest.ClientClose(991);
	}

	public override void Start()
	{
		base.Start();
		IsStarted = true;
		_waitAcePanelClosedToStartPantheonTutorial = false;
		// Stop undoes these subscriptions. Any view change or game stop aborts the run, and the
		// new-hero-level window is kept hidden while it lasts.
		ViewChanged += ViewChangedHandler;
		CoreBase.Game.GameStopped += GameStoppedHandler;
		Ngui.gui.NewHeroLevel.VisibleChanged += NewHeroLevelVisibleChangedHandler;

		// The run stops when the city has no pantheon, or when the pantheon is at level 0 and sits
		// in the build queue. A level-0 pantheon that is not queued passes, and so does a level-2
		// one in the queue.
		BuildingData pantheonData = DataHelper.GetBuildingByType(BuildingType.Pantheon, User.CurrentCityId);

		// pantheon not built or upgrading
		if (pantheonData == null || ((pantheonData.Level < 1) && (DataHelper.IsBuildingInQueue(pantheonData.Key))))
		{
			Stop();
			return;
		}

		// When the pantheon panel is not already active, the building is pointed at on the city
		// view and the advisor waits for a panel to open; otherwise the tab step starts at once.
		BuildingPanel buildingPanel = PanelManager.Instance.ActivePanel as BuildingPanel;
		if(buildingPanel == null || buildingPanel.GetBuildingType() != BuildingType.Pantheon)
		{
			BuildingView pantheon = CityView_v2.Instance.GetBuildingViewByType(BuildingType.Pantheon);
			if(pantheon == null)
			{
				Stop();
				return;
			}
			PanelOpened += PantheonBuildingPanelOpenedHandler;
			// The callback runs after the placement is shown. If another panel is visible the run
			// stops, if the pantheon panel is visible nothing more happens here, and if no panel
			// is visible the pantheon view becomes the target.
			CityView_v2.Instance.TutorialShowPlacement(pantheonData.PlacementId, delegate
			{
				if(PanelManager.Instance.IsAnyPanelVisible)
				{
					BuildingPanel panel = PanelManager.Instance.ActivePanel as BuildingPanel;
					if(panel == null || panel.GetBuildingType() != BuildingType.Pantheon)
					{
						Stop();
						return;
					}
				}
				else
				{
					TargetView = pantheon;
				}
			});
		}
		else
		{
			StartTutorial();
		}
	}

	public override void Stop()
	{
		base.Stop();
		CoreBase.Game.GameStopped -= GameStoppedHandler;
		ViewChanged -= ViewChangedHandler;
		PanelOpened -= AceInfoPanelOpened;
		PanelOpened -= PantheonBuildingPanelOpenedHandler;
		PanelOpened -= OtherPanelOpenedHandler;
		CoreBase.Game.AcesManager.Changed -= AceImprovedHandler;
		CoreBase.Game.AcesManager.Changed -= AceActivatedHandler;
		if(_tabControl != null) _tabControl.Changed -= AcesListTabOpenedHandler;
		if(_tabControl != null) _tabControl.Changed -= PantheonTabOpenedHandler;
		Ngui.gui.NewHeroLevel.VisibleChanged -= NewHeroLevelVisibleChangedHandler;
		_tabControl = null;
		TargetWidget = null;
		TutorialScreenManager.Show(TutorialScreenManager.EmptyTutorialScreen);
		IsStarted = false;
	}

	private void PantheonBuildingPanelOpenedHandler(DynamicControl panel)
	{
		// Unsubscribes first so only the first panel to open triggers the tab step;
		// HighlightAcesListTabButton then stops the run if that panel is not the pantheon one.
		PanelOpened -= PantheonBuildingPanelOpenedHandler;
		StartTutorial();
	}

	private void StartTutorial()
	{
		AceData aceData;
		// The ace counts as purchased only when the city's aces map holds a non-null entry for the
		// tutorial id.
		bool acePurchased = CoreBase.Game.User.CurrentCity.Aces.TryGetValue(TUTORIAL_ACE_ID, out aceData) && aceData != null;
		// A purchased ace that is inactive but has remaining time ends the run, after the quest is
		// closed.
		if(acePurchased && !aceData.IsActive && aceData.RemainingTime > 0)
		{
			CloseActivationQuest();
			Stop();
			return;
		}
		Ace aceInfo;
		// For an unowned ace, if DataHelper.IsProblem reports a problem with its special price in
		// the current city, the quest is closed and the run ends instead of continuing.
		if(!acePurchased && CoreBase.Game.Dictionary.Aces.TryGetValue(TUTORIAL_ACE_ID, out aceInfo))
		{
			ItemPrice price = DataHelper.GetSpecialItemPrice(aceInfo);
			if(price != null && DataHelper.IsProblem(price, User.CurrentCityId))
			{
				CloseActivationQuest();
				Stop();
				return;
			}
		}

		HighlightAcesListTabButton();
	}

	/// <summary>
	/// Follows the path AcePanel, then AcePanelConent, then Scroll, and returns null at the first
	/// missing link so callers can stop.
	/// </summary>
	private Scroll FindRootScrollInAcePanel()
	{
		AcePanel acePanel = PanelManager.Instance.ActivePanel as AcePanel;
		if(acePanel == null)
		{
			return null;
		}

		AcePanelConent acePanelContent = acePanel.FindChild<AcePanelConent>();
		if(acePanelContent == null)
		{
			return null;
		}

		return acePanelContent.FindChild<Scroll>();
	}

	/// <summary>
	/// Re-enters itself each frame through Helper.Wait1Frame until the tab control has a selected
	/// tab and the panel is visible.
	/// </summary>
	private void HighlightAcesListTabButton()
	{
		BuildingPanel buildingPanel = PanelManager.Instance.ActivePanel as BuildingPanel;
		if(buildingPanel == null || buildingPanel.GetBuildingType() != BuildingType.Pantheon || buildingPanel.IsCleaning)
		{
			Stop();
			return;
		}
		// Clears the pointer to the building view now that its panel is open.
		TargetView = null;

		BuildingContent content = buildingPanel.FindChild<BuildingContent>();
		_tabControl = content.FindChild<TabControl>();

		//ждем какую нибудь вкладку
		if(_tabControl.SelectedIndex < 0 || !buildingPanel.Visible)
		{
			Helper.Wait1Frame(HighlightAcesListTabButton);
			return;
		}

		// Index 1 is the tab this code treats as the aces list. When another tab is shown, its
		// button becomes the target, a later tab change may advance, and any non-pantheon panel
		// opening stops the run.
		if(_tabControl.SelectedIndex != 1)
		{
            PanelOpened += OtherPanelOpenedHandler;
            _tabControl.Changed += AcesListTabOpenedHandler;
			TabButton acesListTabButton = _tabControl.GetTabButton(1);
			//highlight tab button
			TargetWidget = acesListTabButton.UIWidget;
			if(TargetWidget == null)
			{
				Stop();
				return;
			}

			//Trick with arrow: it doesn't mask input if local position is not zero, so move him to parent
			Ngui.gui.InputBlockerPanel.ArrowSpriteGameObject.transform.parent = Ngui.gui.InputBlockerPanel.Arrow.transform;
			Ngui.gui.InputBlockerPanel.ArrowSpriteGameObject.transform.localPosition = Vector3.zero;
			// The arrow's child widgets get consecutive depths starting at _cachedDepth; for
			// example, three widgets with _cachedDepth 50 get 50, 51 and 52.
			int depth = _cachedDepth;
			foreach(UIWidget widget in Ngui.gui.InputBlockerPanel.ArrowSpriteGameObject.GetComponentsInChildren<UIWidget>())
			{
				widget.depth = depth;
				depth++;
			}
			// Turning the arrow object off and on again re-runs Unity's disable and enable
			// handling after the changes above.
			Ngui.gui.InputBlockerPanel.ArrowSpriteGameObject.SetActive(false);
			Ngui.gui.InputBlockerPanel.ArrowSpriteGameObject.SetActive(true);
		}
		else
		{
			ShowStartTutorialDialog();
		}
	}

	private void AcesListTabOpenedHandler()
	{
		// Changed fires on every tab switch, and only a switch to index 1 advances, so the handler
		// stays subscribed through other switches.
		if(_tabControl.SelectedIndex != 1)
		{
			return;
		}
		_tabControl.Changed -= AcesListTabOpenedHandler;
		TargetWidget = null;
		ShowStartTutorialDialog();
	}

	private void ShowStartTutorialDialog()
	{
		// The other-panel watcher is dropped because the flow next expects a non-pantheon panel to
		// open from the aces list.
		PanelOpened -= OtherPanelOpenedHandler;
        // The dialog's continue button calls FindTutorialAceInAcesList.
        TutorialScreenManager.DialogTutorialScreen.Update(Language.Tutorial.AesBuilding_N2, Language.Common.GoOn, FindTutorialAceInAcesList);
        TutorialScreenManager.Show(TutorialScreenManager.DialogTutorialScreen);
	}

	private void FindTutorialAceInAcesList()
	{
		TutorialScreenManager.Show(TutorialScreenManager.EmptyTutorialScreen);
		BuildingPanel buildingPanel = PanelManager.Instance.ActivePanel as BuildingPanel;
		if(buildingPanel == null)
		{
			Stop();
			return;
		}		
		BuildingContent content = buildingPanel.FindChild<BuildingContent>();
        TabControl tabControl = content.FindChild<TabControl>();
        AcesListContent acesList = tabControl.FindChild<AcesListContent>();
        Scroll scroll = acesList.FindChild<Scroll>();
        AceListItemContainer itemContainer = null;
        List<AceListItemContainer> list = scroll.GetChilds<AceListItemContainer>();
        // The loop has no break, so if several items carry the tutorial id the last one is kept.
        for (int i = 0, cnt = list.Count; i < cnt; ++i)
        {
			if(list[i].AceId != TUTORIAL_ACE_ID)
			{
				continue;
			}
			itemContainer = list[i];
		}
		if(itemContainer == null)
		{
			Stop();
			return;
		}

		// The list is scrolled to the item and the screen is shaded; highlighting is deferred one
		// frame, after the scroll request.
		scroll.ShowItem(itemContainer.IndexInParent);
		TutorialScreenManager.Show(TutorialScreenManager.ShadedTutorialScreen);
		Helper.Wait1Frame(delegate { HighlightTutorialAceInAcesList(itemContainer); });
	}

	private void HighlightTutorialAceInAcesList(AceListItemContainer itemContainer)
	{
		// The deferred call can arrive after Stop, so it exits without touching the screen.
		if(!IsStarted)
		{
			return;
		}
		AceListItem aceListItem = itemContainer.GetChild<AceListItem>();
		if(aceListItem == null)
		{
			Stop();
			return;
		}

		UIWidget widget = null;
		// For an owned ace, the item's activate button is spotlighted and the advisor waits for an
		// ace change. For an unowned ace, the whole item is spotlighted and the advisor waits for
		// a panel to open.
		if (User.CurrentCity.Aces.ContainsKey(TUTORIAL_ACE_ID))
		{
            GameObject go = aceListItem.TutorialActivateButton;
            if (!go)
            {
                Stop();
                return;
            }

            widget = go.GetComponent<UIWidget>();
			if(widget == null)
			{
				Stop();
				return;
			}

			CoreBase.Game.AcesManager.Changed += AceActivatedHandler;
		}
		else
		{
			widget = aceListItem.Instance.GetComponent<UIWidget>();
			if(widget == null)
			{
				Stop();
				return;
			}

			PanelOpened += AceInfoPanelOpened;
		}

		// The spotlight screen gets the widget's viewport position and the widget's object as its
		// target.
		TutorialScreenManager.SpotRectBorderScreen.UpdatePosition(TutorialHelper.GetViewportPosFromWidget(widget));
		TutorialScreenManager.SpotRectBorderScreen.UpdateTargetGameObject(widget.gameObject);
		TutorialScreenManager.Show(TutorialScreenManager.SpotRectBorderScreen);
	}

	private void AceInfoPanelOpened(DynamicControl panel)
	{
		PanelOpened -= AceInfoPanelOpened;
		// Reached from the first panel opened after the ace item was spotlighted; two dialogs
		// follow before the phase is chosen.
		ShowStartDialogOnAcePanelPart1();
	}

	private void ShowStartDialogOnAcePanelPart1()
	{
        TutorialScreenManager.DialogTutorialScreen.Update(Language.Tutorial.AesBuilding_N3, Language.Common.GoOn, ShowStartDialogOnAcePanelPart2);
        TutorialScreenManager.Show(TutorialScreenManager.DialogTutorialScreen);
	}

	private void ShowStartDialogOnAcePanelPart2()
	{
        TutorialScreenManager.DialogTutorialScreen.Update(Language.Tutorial.AesBuilding_N4, Language.Common.GoOn, StartAppropriateTutorialPhaseOnAcePanel);
        TutorialScreenManager.Show(TutorialScreenManager.DialogTutorialScreen);
	}

	private void StartAppropriateTutorialPhaseOnAcePanel()
	{
		// An owned ace goes straight to activation; otherwise the improve button is shown first,
		// and activation follows its dialog.
		bool hasAce = CoreBase.Game.User.CurrentCity.Aces.ContainsKey(TUTORIAL_ACE_ID);
		if(hasAce)
		{
			StartAceActivationPhase();
		}
		else
		{
			StartAceImprovingPhase();
		}
	}

	private void StartAceImprovingPhase()
	{
		Scroll scroll = FindRootScrollInAcePanel();
		if(scroll == null)
		{
			Stop();
			return;
		}

		AceImproveBlock improve = scroll.FindChild<AceImproveBlock>();
		if(improve == null)
		{
			Stop();
			return;
		}

		GameObject improveButtonGo = improve.TutorialImproveButton;
		if(!improveButtonGo)
		{
			Stop();
			return;
		}

		UIWidget improveButton = improveButtonGo.GetComponent<UIWidget>();
		if(!improveButton)
		{
			Stop();
			return;
		}

		TutorialScreenManager.SpotRectBorderScreen.UpdatePosition(TutorialHelper.GetViewportPosFromWidget(improveButton));
		TutorialScreenManager.SpotRectBorderScreen.UpdateTargetGameObject(improveButton.gameObject);
		TutorialScreenManager.Show(TutorialScreenManager.SpotRectBorderScreen);
		// Any AcesManager.Changed event, whatever its update type or id list, counts as the
		// improvement; the handler fires once.
		CoreBase.Game.AcesManager.Changed += AceImprovedHandler;
	}

	private void AceImprovedHandler(UpdateTypes updateTypes, List<int> list)
	{
		CoreBase.Game.AcesManager.Changed -= AceImprovedHandler;
		ShowAceImprovedDialog();
	}

	private void ShowAceImprovedDialog()
	{
        TutorialScreenManager.DialogTutorialScreen.Update(Language.Tutorial.AesBuilding_N5, Language.Common.GoOn, StartAceActivationPhase);
        TutorialScreenManager.Show(TutorialScreenManager.DialogTutorialScreen);
	}

	private void StartAceActivationPhase()
	{
		// When any ace is already active, the highlight is skipped, the quest is closed and the
		// closing dialogs are shown.
		if(DataHelper.GetActiveAce() != null) // ace already activated
		{
			CloseActivationQuest();
			ShowAceActivatedDialogPart1();
			return;
		}
		Scroll scroll = FindRootScrollInAcePanel();
		if(scroll == null)
		{
			Stop();
			return;
		}

		AceActivationBlock activationBlock = scroll.FindChild<AceActivationBlock>();
		if(activationBlock == null)
		{
			Stop();
			return;
		}

		// Scrolls the activation block into view under a shaded screen, then highlights it a frame
		// later, as the aces list step does.
		scroll.ShowItem(activationBlock.IndexInParent);

		TutorialScreenManager.Show(TutorialScreenManager.ShadedTutorialScreen);
		Helper.Wait1Frame(delegate { HighlightActivationBlockInAcePanel(activationBlock); });
	}

	private void HighlightActivationBlockInAcePanel(AceActivationBlock activationBlock)
	{
		if(!IsStarted)
		{
			return;
		}
		GameObject activateButtonGo = activationBlock.TutorialActivateButton;
		if(!activateButtonGo)
		{
			Stop();
			return;
		}

		UIWidget activateButton = activateButtonGo.GetComponent<UIWidget>();
		if(!activateButton)
		{
			Stop();
			return;
		}

		TutorialScreenManager.SpotRectBorderScreen.UpdatePosition(TutorialHelper.GetViewportPosFromWidget(activateButton));
		TutorialScreenManager.SpotRectBorderScreen.UpdateTargetGameObject(activateButton.gameObject);
		TutorialScreenManager.Show(TutorialScreenManager.SpotRectBorderScreen);
		// As with improving, the first ace change of any kind counts as the activation.
		CoreBase.Game.AcesManager.Changed += AceActivatedHandler;
	}

	private void AceActivatedHandler(UpdateTypes updateTypes, List<int> list)
	{
		CoreBase.Game.AcesManager.Changed -= AceActivatedHandler;
		// The quest is closed before the dialogs, so IsAllStepsDone is already true if the rest of
		// the run is aborted.
		CloseActivationQuest();
		ShowAceActivatedDialogPart1();
	}

	private void ShowAceActivatedDialogPart1()
	{
        TutorialScreenManager.DialogTutorialScreen.Update(Language.Tutorial.AesBuilding_N6, Language.Common.GoOn, ShowAceActivatedDialogPart2);
        TutorialScreenManager.Show(TutorialScreenManager.DialogTutorialScreen);
	}

	private void ShowAceActivatedDialogPart2()
	{
        TutorialScreenManager.DialogTutorialScreen.Update(Language.Tutorial.AesBuilding_N7, Language.Common.GoOn, StartPantheonTabTutorialAfterAceActivation);
        TutorialScreenManager.Show(TutorialScreenManager.DialogTutorialScreen);
	}

	private void StartPantheonTabTutorialAfterAceActivation()
	{
		TutorialScreenManager.Show(TutorialScreenManager.ShadedTutorialScreen);
		// When the ace panel is still on top, it is closed with PanelManager.Back and the flag
		// makes InternalPanelClosedHandler resume at the pantheon tab; otherwise the tab is
		// highlighted at once.
		AcePanel panel = PanelManager.Instance.ActivePanel as AcePanel;
		if(panel != null)
		{
			_waitAcePanelClosedToStartPantheonTutorial = true;
			PanelManager.Back();
		}
		else
		{
			HighlightPantheonTabButton();
		}
	}

	private void HighlightPantheonTabButton()
	{
		BuildingPanel buildingPanel = PanelManager.Instance.ActivePanel as BuildingPanel;
		if(buildingPanel == null || buildingPanel.GetBuildingType() != BuildingType.Pantheon || buildingPanel.IsCleaning)
		{
			Stop();
			return;
		}
		TargetView = null;
		BuildingContent content = buildingPanel.FindChild<BuildingContent>();
		_tabControl = content.FindChild<TabControl>();
		
		//ждем какую нибудь вкладку
		if(_tabControl.SelectedIndex < 0 || !buildingPanel.Visible)
		{
			// Keeps the shaded screen up while waiting frame by frame for a selected tab and a
			// visible panel.
			TutorialScreenManager.Show(TutorialScreenManager.ShadedTutorialScreen);
			Helper.Wait1Frame(HighlightPantheonTabButton);
			return;
		}
		
		// Index 2 is the tab this code treats as the pantheon tab; its button is marked with the
		// spotlight screen rather than through TargetWidget.
		if(_tabControl.SelectedIndex != 2)
		{
            PanelOpened += OtherPanelOpenedHandler;
            _tabControl.Changed += PantheonTabOpenedHandler;
			TabButton pantheonTabButton = _tabControl.GetTabButton(2);
			//highlight tab button
			UIWidget widget = pantheonTabButton.UIWidget;
			if(widget == null)
			{
				Stop();
				return;
			}
			Ngui.gui.InputBlockerPanel.ArrowSpriteGameObject.SetActive(false);
			Ngui.gui.InputBlockerPanel.ArrowSpriteGameObject.SetActive(true);
			TutorialScreenManager.SpotRectBorderScreen.UpdatePosition(TutorialHelper.GetViewportPosFromWidget(widget));
			TutorialScreenManager.SpotRectBorderScreen.UpdateTargetGameObject(widget.gameObject);
			TutorialScreenManager.Show(TutorialScreenManager.SpotRectBorderScreen);
		}
		else
		{
			ShowPantheonDialogPart1();
		}
	}

	private void PantheonTabOpenedHandler()
	{
		if(_tabControl.SelectedIndex != 2)
		{
			return;
		}
		_tabControl.Changed -= PantheonTabOpenedHandler;
		TargetWidget = null;
		ShowPantheonDialogPart1();
	}

	private void ShowPantheonDialogPart1()
	{
		PanelOpened -= OtherPanelOpenedHandler;
        TutorialScreenManager.DialogTutorialScreen.Update(Language.Tutorial.AesBuilding_N8, Language.Common.GoOn, ShowPantheonDialogPart2);
        TutorialScreenManager.Show(TutorialScreenManager.DialogTutorialScreen);
	}

	private void ShowPantheonDialogPart2()
	{
        TutorialScreenManager.DialogTutorialScreen.Update(Language.Tutorial.AesBuilding_N9, Language.Common.GoOn, FinishPantheonTutorial);
        TutorialScreenManager.Show(TutorialScreenManager.DialogTutorialScreen);
	}

	private void FinishPantheonTutorial()
	{
		Stop();
	}

	private void OtherPanelOpenedHandler(DynamicControl panel)
	{
		BuildingPanel buildingPanel = panel as BuildingPanel;
		// A pantheon building panel opening is ignored; any other panel stops the run.
		if(buildingPanel != null && buildingPanel.GetBuildingType() == BuildingType.Pantheon)
		{
			return;
		}
		PanelOpened -= OtherPanelOpenedHandler;
		Stop();
	}

	private void ViewChangedHandler()
	{
		Stop();
	}

	private void GameStoppedHandler()
	{
		Stop();
	}
	
	private void NewHeroLevelVisibleChangedHandler()
	{
		// Hides the new-hero-level window each time it becomes visible during the run.
		if(Ngui.gui.NewHeroLevel.Visible)
		{
			Ngui.gui.NewHeroLevel.Visible = false;
		}
	}

	protected override void InternalPanelClosedHandler(DynamicControl panel)
	{
		// Runs the base handling first and then does nothing when not started. Closing the
		// pantheon panel stops the run. Closing an ace panel moves on to the pantheon tab only
		// when the flag was set, and the flag is cleared after that step starts; otherwise the run
		// stops.
		base.InternalPanelClosedHandler(panel);
		if(!IsStarted)
		{
			return;
		}
		BuildingPanel buildingPanel = panel as BuildingPanel;
		if(buildingPanel != null && buildingPanel.GetBuildingType() == BuildingType.Pantheon)
		{
			Stop();
			return;
		}
		if(panel is AcePanel)
		{
			if(_waitAcePanelClosedToStartPantheonTutorial)
			{
				HighlightPantheonTabButton();
				_waitAcePanelClosedToStartPantheonTutorial = false;
			}
			else
			{
				Stop();
			}
		}
	}
}
