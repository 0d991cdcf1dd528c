/*
 * Walks the player through hiring and activating a counselor in the Council building, one UI step
 * at a time. Start checks that a usable Council exists, then either pans the city camera to it and
 * waits for its panel, or begins at once if the Council panel is already active. StartTutorial
 * points at the tab at index 1, and StartTutorialOnCouncilContent picks the first step from city
 * state: hire from the locked list, activate an obtained counselor, or click the active one while
 * quest 989 is active. Each step highlights one widget and subscribes a handler that removes
 * itself before the next step runs. Any unexpected panel, view change, game stop or visible hero
 * level-up leads to Stop, which detaches every handler this class subscribes and resets the
 * tutorial screen.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;

public class CounselorHireAdvisor : Advisor
{
    public bool IsStarted { get; private set; }

    /// <summary>
    /// True once the current city has an active counselor and quest 989 is in any status other than
    /// Active; StartTutorialOnCouncilContent stops on this same combination.
    /// </summary>
    public bool IsAllStepsDone
    {
        get
        {
            return CoreBase.Game.User.CurrentCity.ActiveCounselor != null && CoreBase.Game.User.Quests.GetQuestStatus(989) != QuestStatus.Active;
        }
    }

    /// <summary>
    /// Kept in a field only so Stop can detach CouncilTabOpenedHandler; it stays null until
    /// StartTutorial reaches the tab control.
    /// </summary>
    protected TabControl _tabControl;

    public override void Start()
    {
        base.Start();

        IsStarted = true;
        
        ViewChanged += ViewChangedHandler;
        CoreBase.Game.GameStopped += GameStoppedHandler;
        Ngui.gui.NewHeroLevel.VisibleChanged += NewHeroLevelVisibleChangedHandler;

        // Looked up in the current city, so the placement and level checks below refer to that
        // city's Council.
        Data.BuildingData data = DataHelper.GetBuildingByType(DictionaryInfo.BuildingType.Council, CoreBase.Game.User.CurrentCityId);

        // A Council at level 0 that is still in the build queue has no panel to teach with, so the
        // tutorial ends. A level-0 Council that is not queued carries on.
        if (data == null || (data.Level < 1 && DataHelper.IsBuildingInQueue(data.Key)))
        {
            Stop();
            return;
        }

        // If the Council panel is already the active panel, the camera step is skipped and the
        // tutorial starts directly.
        BuildingPanel panel = PanelManager.Instance.ActivePanel as BuildingPanel;
        if (panel == null || panel.GetBuildingType() != DictionaryInfo.BuildingType.Council)
        {
            BuildingView view = CityView_v2.Instance.GetBuildingViewByType(DictionaryInfo.BuildingType.Council);

            if (view == null)
            {
                Stop();
            }
            else
            {
                // Subscribed before the camera moves, so opening the Council panel from the
                // highlighted building leads into StartTutorial.
                PanelOpened += CouncilBuildingPanelOpenedHandler;

                CityView_v2.Instance.TutorialShowPlacement(
                    data.PlacementId,
                    () =>
                    {
                        // Runs after the placement is shown. A visible panel other than the
                        // Council cancels the tutorial. With no panel open, the arrow targets the
                        // building view instead.
                        if (PanelManager.Instance.IsAnyPanelVisible)
                        {
                            BuildingPanel openedPanel = PanelManager.Instance.ActivePanel as BuildingPanel;
                            if (openedPanel == null || openedPanel.GetBuildingType() != DictionaryInfo.BuildingType.Council)
                            {
                                Stop();
                                return;
                            }
                        }
                        else
                        {
                            TargetView = view;
                        }
                    });
            }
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
        PanelOpened -= CouncilBuildingPanelOpenedHandler;
        PanelOpened -= OtherPanelOpenedHandler;
        PanelOpened -= NewCounselorPanelOpened;
        PanelOpened -= ActiveCounselorInfoPanelOpenedHandler;
        PanelClosed -= CounselorNewObtainedDialogCloseHandler;

        // The tab control is null when Stop runs before StartTutorial found it.
        if (_tabControl != null)
        {
            _tabControl.Changed -= CouncilTabOpenedHandler;
        }

        CoreBase.Game.CounselorManager.CounselorActivatedChanged -= CounselorActivatedHandler;
        Ngui.gui.NewHeroLevel.VisibleChanged -= NewHeroLevelVisibleChangedHandler;

        _tabControl = null;
        TargetWidget = null;

        // Replaces whatever dialog or spotlight screen a step left up.
        TutorialScreenManager.Show(TutorialScreenManager.EmptyTutorialScreen);

        // The delayed callback in NewCounselorPanelOpened reads this flag, so a spotlight
        // scheduled before Stop is not shown afterwards.
        IsStarted = false;
    }

    private void CouncilBuildingPanelOpenedHandler(DynamicControl panel)
    {
        // One-shot: only the first opened panel is handled, and StartTutorial itself checks that
        // it is the Council.
        PanelOpened -= CouncilBuildingPanelOpenedHandler;
        StartTutorial();
    }

    private void StartTutorial()
    {
        BuildingPanel panel = PanelManager.Instance.ActivePanel as BuildingPanel;

        // The tutorial needs a Council panel that is not in its cleaning state. Any other active
        // panel ends it.
        if (panel == null || panel.GetBuildingType() != DictionaryInfo.BuildingType.Council || panel.IsCleaning)
        {
            Stop();
            return;
        }

        TargetView = null;

        BuildingContent content = panel.FindChild<BuildingContent>();

        _tabControl = content.FindChild<TabControl>();

        // Until the tab control has a selection and the panel is visible, this method re-runs
        // itself one frame later.
        if (_tabControl.SelectedIndex < 0 || !panel.Visible)
        {
            Helper.Wait1Frame(StartTutorial);
            return;
        }

        // The player is not on the tab at index 1 yet. The arrow points at that tab's button and
        // CouncilTabOpenedHandler waits for the switch, while OtherPanelOpenedHandler ends the
        // tutorial if the player opens some other panel instead.
        if (_tabControl.SelectedIndex != 1)
        {
            PanelOpened += OtherPanelOpenedHandler;
            _tabControl.Changed += CouncilTabOpenedHandler;

            TabButton focusButton = _tabControl.GetTabButton(1);

            TargetWidget = focusButton.UIWidget;
            if (TargetWidget == null)
            {
                Stop();
                return;
            }

            // Re-parents the arrow sprite under the arrow and centres it on it before it is shown.
            Ngui.gui.InputBlockerPanel.ArrowSpriteGameObject.transform.parent = Ngui.gui.InputBlockerPanel.Arrow.transform;
            Ngui.gui.InputBlockerPanel.ArrowSpriteGameObject.transform.localPosition = UnityEngine.Vector3.zero;

            // Gives the sprite's widgets consecutive depths starting at _cachedDepth, keeping
            // their child order: with _cachedDepth 40 and three widgets they get 40, 41 and 42.
            int depth = _cachedDepth;
            foreach (UIWidget widget in Ngui.gui.InputBlockerPanel.ArrowSpriteGameObject.GetComponentsInChildren<UIWidget>())
            {
                widget.depth = depth;
                ++depth;
            }

            // Turning the object off and on sends it through Unity's disable and enable callbacks
            // again with the new parent and depths.
            Ngui.gui.InputBlockerPanel.ArrowSpriteGameObject.SetActive(false);
            Ngui.gui.InputBlockerPanel.ArrowSpriteGameObject.SetActive(true);
        }
        else
        {
            StartTutorialOnCouncilContent();
        }
    }

    private void OtherPanelOpenedHandler(DynamicControl panel)
    {
        BuildingPanel buildingPanel = panel as BuildingPanel;
        // Reopening the Council panel is allowed; only a different panel ends the tutorial.
        if (buildingPanel != null && buildingPanel.GetBuildingType() == DictionaryInfo.BuildingType.Council)
        {
            return;
        }

        PanelOpened -= OtherPanelOpenedHandler;
        Stop();
    }

    private void CouncilTabOpenedHandler()
    {
        // Changed fires for every tab switch, so only a switch to index 1 advances. TargetWidget
        // is then cleared so the arrow leaves the tab button.
        if (_tabControl.SelectedIndex != 1)
        {
            return;
        }
        TargetWidget = null;
        StartTutorialOnCouncilContent();
    }

    private void StartTutorialOnCouncilContent()
    {
        // From here on the player is inside the Council tab, so other panels no longer cancel
        // through this handler.
        PanelOpened -= OtherPanelOpenedHandler;

        if (CoreBase.Game.User.CurrentCity.ActiveCounselor != null)
        {
            if (CoreBase.Game.User.Quests.GetQuestStatus(989) == QuestStatus.Active)
            {
                // With an active counselor and quest 989 still active, only the final click step
                // remains. It runs three frames later rather than at once, as does the activate
                // step below.
                Helper.WaitFrame(3, ClickOnActiveCounselorStep);
            }
            else
            {
                // An active counselor and a quest that is no longer active leave nothing to teach.
                Stop();
            }
        }
        else if (CoreBase.Game.User.CurrentCity.Counselors.Count > 0)
        {
            Helper.WaitFrame(3, ActivateCounselorStep);
        }
        else
        {
            // With no counselors at all, hiring is taught only if at least one entry in
            // CounselorsObtainInfo reports CanObtain. Otherwise the tutorial ends.
            bool hasCounselorVacation = false;
            foreach (KeyValuePair<int, CounselorManager.CounselorObtainInfo> info in CoreBase.Game.CounselorManager.CounselorsObtainInfo)
            {
                if (info.Value.CanObtain)
                {
                    hasCounselorVacation = true;
                    break;
                }
            }
            if (!hasCounselorVacation)
            {
                Stop();
            }
            else
            {
                CounselorHireStep();
            }
        }
    }

    private void CounselorHireStep()
    {
        // Shows an explanatory dialog. Its continue button leads to HireStepDialogContinueHandler,
        // which spotlights the hire button.
        TutorialScreenManager.DialogTutorialScreen.Update(
            Language.Tutorial.N1LetMeShowYouHowSummonAdviser,
            Language.Common.GoOn,
            HireStepDialogContinueHandler);

        TutorialScreenManager.Show(TutorialScreenManager.DialogTutorialScreen);
    }

    private void HireStepDialogContinueHandler()
    {
        TutorialScreenManager.Show(TutorialScreenManager.EmptyTutorialScreen);

        // The panel is re-read here because the player may have changed it while the dialog was
        // up.
        BuildingPanel panel = PanelManager.Instance.ActivePanel as BuildingPanel;

        if (panel == null)
        {
            Stop();
            return;
        }

        BuildingContent content = panel.FindChild<BuildingContent>();

        TabControl tabControl = content.FindChild<TabControl>();

        CouncilContent councilContent = tabControl.FindChild<CouncilContent>();

        Scroll scroll = councilContent.FindChild<Scroll>();

        // Only the first locked item is used. An empty list, or an item without a hire button
        // widget, ends the tutorial.
        List<CouncilLockedListItem> items = scroll.GetChilds<CouncilLockedListItem>(true);
        if (items.Count < 1)
        {
            Stop();
            return;
        }

        CouncilLockedListItem item = items[0];

        if (item == null || item.TutorialHireButtonGameObject == null)
        {
            Stop();
            return;
        }

        UIWidget hireButton = item.TutorialHireButtonGameObject.GetComponent<UIWidget>();

        if (hireButton == null)
        {
            Stop();
            return;
        }

        TutorialScreenManager.SpotRectBorderScreen.UpdatePosition(TutorialHelper.GetViewportPosFromWidget(hireButton));
        TutorialScreenManager.SpotRectBorderScreen.UpdateTargetGameObject(hireButton.gameObject);
        TutorialScreenManager.Show(TutorialScreenManager.SpotRectBorderScreen);

        // The next panel to open must be the new-counselor dialog; NewCounselorPanelOpened checks
        // this.
        PanelOpened += NewCounselorPanelOpened;
    }

    private void NewCounselorPanelOpened(DynamicControl panel)
    {
        // One-shot: any other panel type opening first ends the tutorial below.
        PanelOpened -= NewCounselorPanelOpened;

        CounselorNewObtainedDialog dialog = panel as CounselorNewObtainedDialog;

        if (dialog == null)
        {
            Stop();
            return;
        }

        CounselorNewObtainedContent content = dialog.FindChild<CounselorNewObtainedContent>();

        if (content == null || content.TutorialButtonGameObject == null)
        {
            Stop();
            return;
        }

        UIWidget targetWidget = content.TutorialButtonGameObject.GetComponent<UIWidget>();
        if (targetWidget == null)
        {
            Stop();
            return;
        }

        // Input stays blocked by a transparent screen for 3 seconds before the dialog's button is
        // spotlighted.
        TutorialScreenManager.Show(TutorialScreenManager.TransparentObjectBlockedScreen);
            
        Helper.Wait(
            3f,
            delegate
            {
                // By the time this runs the tutorial may have stopped, or the widget may have been
                // destroyed; Unity objects compare false once destroyed, so either case skips the
                // spotlight.
                if (!IsStarted || !targetWidget || !targetWidget.gameObject)
                {
                    return;
                }

                TutorialScreenManager.SpotRectBorderScreen.UpdatePosition(TutorialHelper.GetViewportPosFromWidget(targetWidget));
                TutorialScreenManager.SpotRectBorderScreen.UpdateTargetGameObject(targetWidget.gameObject);
                TutorialScreenManager.Show(TutorialScreenManager.SpotRectBorderScreen);
            });

        // Closing the dialog moves the tutorial on to activating the newly obtained counselor.
        PanelClosed += CounselorNewObtainedDialogCloseHandler;
    }


    private void CounselorNewObtainedDialogCloseHandler(DynamicControl panel)
    {
        PanelClosed -= CounselorNewObtainedDialogCloseHandler;

        // The first panel to close must be the new-counselor dialog; closing anything else first
        // ends the tutorial.
        CounselorNewObtainedDialog dialog = panel as CounselorNewObtainedDialog;
        if (dialog == null)
        {
            Stop();
            return;
        }

        ActivateCounselorStep();
    }

    private void ActivateCounselorStep()
    {
        BuildingPanel panel = PanelManager.Instance.ActivePanel as BuildingPanel;

        if (panel == null)
        {
            Stop();
            return;
        }

        BuildingContent content = panel.FindChild<BuildingContent>();

        TabControl tabControl = content.FindChild<TabControl>();

        CouncilContent councilContent = tabControl.FindChild<CouncilContent>();

        Scroll scroll = councilContent.FindChild<Scroll>();

        // Spotlights the activate button of the first obtained counselor in the Council scroll.
        // The step then waits for the counselor manager's activation event rather than for a
        // panel.
        List<CouncilObtainedListItem> items = scroll.GetChilds<CouncilObtainedListItem>(true);
        if (items.Count < 1)
        {
            Stop();
            return;
        }
        CouncilObtainedListItem item = items[0];

        if (item == null || item.TutorialActivateButtonGameObject == null)
        {
            Stop();
            return;
        }

        UIWidget activateButton = item.TutorialActivateButtonGameObject.GetComponent<UIWidget>();
        if (activateButton == null)
        {
            Stop();
            return;
        }

        TutorialScreenManager.SpotRectBorderScreen.UpdatePosition(TutorialHelper.GetViewportPosFromWidget(activateButton));
        TutorialScreenManager.SpotRectBorderScreen.UpdateTargetGameObject(activateButton.gameObject);
        TutorialScreenManager.Show(TutorialScreenManager.SpotRectBorderScreen);

        CoreBase.Game.CounselorManager.CounselorActivatedChanged += CounselorActivatedHandler;
    }

    private void CounselorActivatedHandler(Data.CounselorData data)
    {
        // One-shot: only the first activation change is handled. The Council panel must still be
        // active before the next dialog is shown.
        CoreBase.Game.CounselorManager.CounselorActivatedChanged -= CounselorActivatedHandler;

        BuildingPanel panel = PanelManager.Instance.ActivePanel as BuildingPanel;

        if (panel == null)
        {
            Stop();
            return;
        }

        TutorialScreenManager.DialogTutorialScreen.Update(
            Language.Tutorial.N2YouChoseAdviser,
            Language.Common.GoOn,
            CounselorActivatedDialogContinueHandler);

        TutorialScreenManager.Show(TutorialScreenManager.DialogTutorialScreen);
    }

    private void CounselorActivatedDialogContinueHandler()
    {
        TutorialScreenManager.Show(TutorialScreenManager.EmptyTutorialScreen);

        // After the player confirms the dialog, the tutorial moves on to clicking the now-active
        // counselor.
        ClickOnActiveCounselorStep();
    }

    private void ClickOnActiveCounselorStep()
    {
        BuildingPanel panel = PanelManager.Instance.ActivePanel as BuildingPanel;

        if (panel == null)
        {
            Stop();
            return;
        }

        BuildingContent content = panel.FindChild<BuildingContent>();

        TabControl tabControl = content.FindChild<TabControl>();

        CouncilContent councilContent = tabControl.FindChild<CouncilContent>();

        // The active counselor item is found directly under the Council content, not inside the
        // scroll used by the earlier steps.
        CouncilActiveListItem item = councilContent.FindChild<CouncilActiveListItem>();

        if (item == null)
        {
            Stop();
            return;
        }

        UIWidget itemWidget = item.Instance.GetComponent<UIWidget>();
        if (itemWidget == null)
        {
            Stop();
            return;
        }

        TutorialScreenManager.SpotRectBorderScreen.UpdatePosition(TutorialHelper.GetViewportPosFromWidget(itemWidget));
        TutorialScreenManager.SpotRectBorderScreen.UpdateTargetGameObject(itemWidget.gameObject);
        TutorialScreenManager.Show(TutorialScreenManager.SpotRectBorderScreen);

        // The next panel to open must be the counselor info panel;
        // ActiveCounselorInfoPanelOpenedHandler checks this.
        PanelOpened += ActiveCounselorInfoPanelOpenedHandler;
    }

    private void ActiveCounselorInfoPanelOpenedHandler(DynamicControl panel)
    {
        PanelOpened -= ActiveCounselorInfoPanelOpenedHandler;

        CounselorInfoPanel infoPanel = panel as CounselorInfoPanel;

        if (infoPanel == null)
        {
            Stop();
            return;
        }

        // Closes quest 989 on the server once the info panel opens. The closing dialog's continue
        // button calls Stop and ends the tutorial.
        CoreBase.Server.Quest.ClientClose(989);

        TutorialScreenManager.DialogTutorialScreen.Update(
            Language.Tutorial.N3ExcellentWorkPowerfulAdviserCalled,
            Language.Common.GoOn,
            Stop);

        TutorialScreenManager.Show(TutorialScreenManager.DialogTutorialScreen);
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
        // Only the hero level screen appearing ends the tutorial; its hiding is ignored.
        if (Ngui.gui.NewHeroLevel.Visible)
        {
            Stop();
        }
    }

    protected override void InternalPanelClosedHandler(DynamicControl panel)
    {
        // Closing the Council panel at any step ends the tutorial. The base handler runs first.
        base.InternalPanelClosedHandler(panel);

        BuildingPanel buildingPanel = panel as BuildingPanel;
        if (buildingPanel != null && buildingPanel.GetBuildingType() == DictionaryInfo.BuildingType.Council)
        {
            Stop();
        }
    }
}
