/*
 * Walks the player through sending a first march as a chain of one-shot steps. Each handler
 * detaches itself from a TutorialManager, ViewSwitcher, KingdomView_v2 or BasePlugin event before
 * it attaches the next step, so every step fires once and in order. The path runs from the quest
 * list and the start-quest button to the city/world switch button, then to a demo study location
 * on the world map, its location dialog and attack button, and finally the send-units panel. There
 * every unit is chosen and a tutorial attack march is sent to the server. March queue updates then
 * drive the later dialogs, and the last seen march direction is kept in a field that gates the
 * boost and withdraw steps.
 */
using System.Collections.Generic;
using Data;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;
using Server;
using DictionaryInfo;

public class SendMarchTutorialStage : TutorialStage {

    /// <summary>
    /// Direction of the march last reported by MarchQueueChangedHandler; FocusOnBoostApplyButton
    /// acts only while it is OnWay and FocusOnWithdrawButton only while it is Mining.
    /// </summary>
    private MarchDirection _currentMarchDirection;
    /// <summary>
    /// Resource item picked in the speed-up panel as the first with a positive count; set in
    /// FocusOnBoostApplyButton, then read and cleared in ScrollPositionChangedHandler once the
    /// spotlight is placed.
    /// </summary>
    private ResourceItem _item = null;

    public SendMarchTutorialStage() {

    }
    
    /// <summary>
    /// Quest id passed to the quest-list helpers so this quest's list item is the one highlighted.
    /// </summary>
    public override int QuestId {
        get {
            return 974;
        }
    }
    
    /// <summary>
    /// Counts as in progress as soon as the current city has any march, whatever its type.
    /// </summary>
    public override bool IsTaskInProgress {
        get {
            return CoreBase.Game.User.CurrentCity.March.Count > 0;
        }
    }

    /// <summary>
    /// If the quest list is already the active panel the dialog is shown at once; otherwise the
    /// quest button is highlighted and the dialog waits for the next opened panel. The march queue
    /// listener is attached on both paths.
    /// </summary>
    public override void StartTaskSteps() {
        base.StartTaskSteps();
        if (PanelManager.Instance.ActivePanel is QuestListPanel) {
            SendMarchQuestDialog(PanelManager.Instance.ActivePanel);
        } else {
            TutorialHelper.FocusOnQuestButton();
            TutorialManager.Instance.PanelOpened += SendMarchQuestDialog;
        }
        TutorialManager.Instance.MarchQueueChanged += MarchQueueChangedHandler;
    }

    /// <summary>
    /// Resuming with a march already under way skips the UI chain and only listens for march queue
    /// changes.
    /// </summary>
    public override void StartTaskInProgressSteps() {
        base.StartTaskInProgressSteps();
        TutorialManager.Instance.MarchQueueChanged += MarchQueueChangedHandler;
    }

    /// <summary>
    /// The reward step ends the stage immediately, with no reward button focus.
    /// </summary>
    public override void StartRewardSteps() {
        base.StartRewardSteps();
        Finish();
    }

    /// <summary>
    /// Shows the attack-for-resources dialog, whose GoOn action highlights this quest's item in the
    /// given panel; the next opened panel is handed to FocusOnStartQuestButton.
    /// </summary>
    private void SendMarchQuestDialog(DynamicControl panel) {
        TutorialManager.Instance.PanelOpened -= SendMarchQuestDialog;
        TutorialManager.Instance.PanelOpened += FocusOnStartQuestButton;
        TutorialScreenManager.DialogTutorialScreen.Update(
            Language.Tutorial.N9_1AttackToGetResources,
            Language.Common.GoOn,
            () => TutorialHelper.FocusOnQuestListItem(panel, QuestId)
        );
        TutorialScreenManager.Show(TutorialScreenManager.DialogTutorialScreen);
    }

    /// <summary>
    /// After the start-quest button is highlighted, the next panel close moves on to the map switch
    /// button.
    /// </summary>
    private void FocusOnStartQuestButton(DynamicControl panel) {
        TutorialManager.Instance.PanelOpened -= FocusOnStartQuestButton;
        TutorialHelper.FocusOnStartQuestButton(panel);
        TutorialManager.Instance.PanelClosed += FocusOnGlobalMapButton;
    }

    /// <summary>
    /// Spotlights the city/world switch button. The spot position comes from the Wide or Normal
    /// child of the tutorial rect, chosen by UseWideSwitchIcon, while the tap target is the switch
    /// button itself; each missing object aborts with an error report.
    /// </summary>
    private void FocusOnGlobalMapButton(DynamicControl panel) {
        TutorialManager.Instance.PanelClosed -= FocusOnGlobalMapButton;
        TutorialScreenManager.Show(TutorialScreenManager.ShadedTutorialScreen);
        PanelManager.CloseAll(true);
        var btn = Ngui.gui.BottomPanel.CityWorldBtnGameObject.GetComponent<UIWidget>();
        if (Ngui.gui.BottomPanel.TutorialRectMapButtonGameObject == null) {
            TutorialHelper.ErrorHandler("no tutorial rect on City World btn");
            return;
        }
        var btnWidget = Ngui.gui.BottomPanel.TutorialRectMapButtonGameObject.GetComponent<UIWidget>();
        if (btnWidget == null) {
            TutorialHelper.ErrorHandler("no widget on tutorial rect on City World btn");
            return;
        }
        var wide = btnWidget.transform.Find("Wide");
        var normal = btnWidget.transform.Find("Normal");
        if (wide == null || normal == null) {
            TutorialHelper.ErrorHandler("no Wide/Normal child widget on tutorial rect on City World btn");
            return;
        }
        btnWidget = (Ngui.gui.BottomPanel.UseWideSwitchIcon ? wide : normal).GetComponent<UIWidget>();
        var viewportPos = TutorialHelper.GetViewportPosFromWidget(btnWidget);
        
        TutorialScreenManager.SpotRoundBorderScreen.UpdatePosition(viewportPos);
        TutorialScreenManager.SpotRoundBorderScreen.UpdateTargetGameObject(btn.gameObject);
        TutorialScreenManager.Show(TutorialScreenManager.SpotRoundBorderScreen);
        // Viewport z and w are width and height fractions, scaled to pixels here for the input
        // blocker animation; for example z 0.2 on a 1080 px wide screen gives 216.
        Ngui.gui.InputBlockerPanel.AnimationEffectWidth =  (int)(Screen.width * viewportPos.z);
        Ngui.gui.InputBlockerPanel.AnimationEffectHeight = (int)(Screen.height * viewportPos.w);

        // The next view switch starts the world location set-up.
        ViewSwitcher.Instance.Changed += RequestWorldLocations;
    }

    /// <summary>
    /// Detaches itself so the world set-up runs only on the first view change.
    /// </summary>
    private void RequestWorldLocations() {
        ViewSwitcher.Instance.Changed -= RequestWorldLocations;
        WorldLocationUpdateHandler();
    }

    /// <summary>
    /// Reacts only when the tutorial location shown is the study location or the current city; for
    /// any other point the handler stays attached.
    /// </summary>
    private void PositionChanged(Point p) {
        if (p != CoreBase.Game.StudyLocationPoint && p != CoreBase.Game.User.CurrentCity.Point) {
            return;
        }
        KingdomView_v2.Instance.TutorialLocationShowed -= PositionChanged;
        // The GoOn action moves a round spotlight near screen centre and gives it a fake action
        // that clears itself, opens the location dialog of the study point and waits for that
        // panel.
        TutorialScreenManager.DialogTutorialScreen.Update(
            Language.Tutorial.N9_12TapOnObjectToGetInformation,
            Language.Common.GoOn,
            () => {
                TutorialScreenManager.SpotRoundBorderScreen.UpdateFakeAction(() => {
                    TutorialScreenManager.SpotRoundBorderScreen.UpdateFakeAction(null);
                    var locationData = DataHelper.GetLocationData(CoreBase.Game.StudyLocationPoint);
                    PanelManager.ShowWorldLocationDialog(locationData, CoreBase.Game.StudyLocationPoint);
                    TutorialManager.Instance.PanelOpened += FocusOnAttackButton;
                });
                // The vertical centre is shifted by half the top offset minus half the bottom
                // offset, as fractions of the native height; topOffset 100, bottomOffset 0 and
                // nativeHeight 1000 give 0.5 + 0.05 = 0.55.
                var headerHeightPercent = Screen.topOffset * 0.5f / Screen.nativeHeight;
                var footerHeightPercent = Screen.bottomOffset * 0.5f / Screen.nativeHeight;
                TutorialScreenManager.SpotRoundBorderScreen.UpdatePosition(new Vector4(0.5f, 0.5f + headerHeightPercent - footerHeightPercent, 0.2f, 0.1f));
                TutorialScreenManager.SpotRoundBorderScreen.UpdateTargetGameObject(null);
                TutorialScreenManager.Show(TutorialScreenManager.SpotRoundBorderScreen);
            });
        TutorialScreenManager.Show(TutorialScreenManager.DialogTutorialScreen);

    }

    /// <summary>
    /// Switches the GUI to the world view, requests the demo location and shows the shaded screen,
    /// then attaches PositionChanged before asking KingdomView_v2 to show the locations.
    /// </summary>
    private void WorldLocationUpdateHandler() {
        CoreBase.GuiManager.ChangeLocation(GUILocationType.World, null);
        CoreBase.Game.KingdomManager.RequestDemoLocation();
        TutorialScreenManager.Show(TutorialScreenManager.ShadedTutorialScreen);
        KingdomView_v2.Instance.TutorialLocationShowed += PositionChanged;

        // With a study point set, the view is shown from the city to it; otherwise the same two
        // points are passed in swapped order.
        if (CoreBase.Game.StudyLocationPoint != null) {
            KingdomView_v2.Instance.ShowLocationTutorial(CoreBase.Game.User.CurrentCity.Point, CoreBase.Game.StudyLocationPoint);
        } else {
            KingdomView_v2.Instance.ShowLocationTutorial(CoreBase.Game.StudyLocationPoint, CoreBase.Game.User.CurrentCity.Point);
        }
    }

    /// <summary>
    /// Handles the location dialog opened from the spotlight. The attack button is looked up under
    /// SpacingControl and then WorldBackgroundControl, and each missing piece aborts with an error
    /// report.
    /// </summary>
    private void FocusOnAttackButton(DynamicControl panel) {
        TutorialManager.Instance.PanelOpened -= FocusOnAttackButton;
        TutorialScreenManager.Show(TutorialScreenManager.ShadedTutorialScreen);
        var locationDialog = panel as WorldLocationDialog;
        if (locationDialog == null) {
            TutorialHelper.ErrorHandler("panel is not world location dialog");
            return;
        }
        var backgroundControl = locationDialog.FindChild<SpacingControl>().FindChild<WorldBackgroundControl>();
        var attackButtonBlock = backgroundControl.FindChild<WorldGrabButtonBlock>();
        if (attackButtonBlock == null || attackButtonBlock.ButtonGameObject == null) {
            TutorialHelper.ErrorHandler("no attack button in world location dialog");
            return;
        }
        var btnWidget = attackButtonBlock.ButtonGameObject.GetComponent<UIWidget>();
        if (btnWidget == null) {
            TutorialHelper.ErrorHandler("no UIWidget on attack button in world location dialog");
            return;
        }
        // When panels play a show tween, the button position is read after 0.4 s plus one more
        // frame instead of at once.
        if (PanelManager.Instance.EnableShowTween) {
            Helper.Wait(0.4f, () => Helper.Wait1Frame(() => FocusOnAttackButton(btnWidget)));
        } else {
            FocusOnAttackButton(btnWidget);
        }
        
        // Attached at once, whether or not the focus is delayed, so the next opened panel goes to
        // ShowAttackDialog.
        TutorialManager.Instance.PanelOpened += ShowAttackDialog;
    }

    /// <summary>
    /// Places a rectangular spotlight on the widget and makes the widget's object the tap target.
    /// </summary>
    private static void FocusOnAttackButton(UIWidget btnWidget) {
        var viewportPos = TutorialHelper.GetViewportPosFromWidget(btnWidget);
        TutorialScreenManager.SpotRectBorderScreen.UpdatePosition(viewportPos);
        TutorialScreenManager.SpotRectBorderScreen.UpdateTargetGameObject(btnWidget.gameObject);
        TutorialScreenManager.Show(TutorialScreenManager.SpotRectBorderScreen);
    }

    /// <summary>
    /// Handles the send-units panel. Every unit item in the scroll is set to choose all, and its
    /// unit count is recorded by unit id; a repeated id keeps the last count.
    /// </summary>
    private void ShowAttackDialog(DynamicControl panel) {
        TutorialManager.Instance.PanelOpened -= ShowAttackDialog;
        TutorialScreenManager.Show(TutorialScreenManager.ShadedTutorialScreen);
        var sendUnitsPanel = panel as WorldSendUnitsPanelWithBonuses;
        if (sendUnitsPanel == null) {
            TutorialHelper.ErrorHandler("panel is not world send Units panel");
            return;
        }
        var backgroundControl = sendUnitsPanel.FindChild<BackgroundControl>();
        var scroll = backgroundControl.FindChild<WorldSendScrollBlock>().Scroll;
        var units = new Dictionary<UnitId, long>(EnumComparer.UnitId);
        for (var i = 0; i < scroll.ChildCount; i++) {
            var child = scroll.GetChild(i) as WorldSendUnitItem;
            if (child == null) {
                continue;
            }
            child.ChooseAll();
            units[child.Unit.Id] = child.Unit.Count;
        }
        var sendBlock = backgroundControl.FindChild<WorldSendBlock>();
        if (sendBlock == null || sendBlock.SendButtonGameObject == null) {
            TutorialHelper.ErrorHandler("no send button in world location dialog");
            return;
        }
        var btnWidget = sendBlock.SendButtonGameObject.GetComponent<UIWidget>();
        var viewportPos = TutorialHelper.GetViewportPosFromWidget(btnWidget);
        // After GoOn, a rectangular spotlight sits over the send button with no target object. Its
        // self-clearing fake action sends a tutorial attack march from the panel's city to the
        // location point with the collected units, then listens for command notifications and
        // closes all panels.
        TutorialScreenManager.DialogTutorialScreen.Update(Language.Tutorial.N9_21ChooseWarriorsAndSendAttack, Language.Common.GoOn, () => {
            TutorialScreenManager.SpotRectBorderScreen.UpdateFakeAction(() => {
                TutorialScreenManager.SpotRectBorderScreen.UpdateFakeAction(null);

                CoreBase.Server.March.TutorialSend(sendUnitsPanel.Data.CityId, MarchType.Attack, sendUnitsPanel.Data.WorldLocation.Data.Point, units, true);

                BasePlugin.Waiting += WaitSendHandler;
                TutorialScreenManager.Show(TutorialScreenManager.ShadedTutorialScreen);
                PanelManager.CloseAll(true);
            });
            TutorialScreenManager.SpotRectBorderScreen.UpdatePosition(viewportPos);
            TutorialScreenManager.SpotRectBorderScreen.UpdateTargetGameObject(null);
            TutorialScreenManager.Show(TutorialScreenManager.SpotRectBorderScreen);
        });
        TutorialScreenManager.Show(TutorialScreenManager.DialogTutorialScreen);
    }

    /// <summary>
    /// Ignores Start notifications. The first notification of any other type, for any command name,
    /// detaches the handler, and an Error type is reported.
    /// </summary>
    private void WaitSendHandler(string cmd, CommandWaitingType type, int error) {
        if (type == CommandWaitingType.Start) {
            return;
        }
        BasePlugin.Waiting -= WaitSendHandler;
        if (type == CommandWaitingType.Error) {
            TutorialHelper.ErrorHandler("error while sending tutorial march");
        }
    }

    /// <summary>
    /// Only the first key in list is looked up, so list must hold at least one entry, and an
    /// unknown march is ignored. A known march moves the map to the study location and records its
    /// direction before the update type is handled.
    /// </summary>
    private void MarchQueueChangedHandler(UpdateTypes type, int cityId, List<string> list) {
        var march = DataHelper.GetMarchData(cityId, list[0]);
        if (march == null) {
            return;
        }
        KingdomView_v2.ShowLocation(CoreBase.Game.StudyLocationPoint, new Vector2(), false);
        _currentMarchDirection = march.Direction;
        switch (type) {
            // Add: five frames later, the first own march view ending at the study location gets
            // tracking turned on; the speed-up dialog starts right away.
            case UpdateTypes.Add:
                Helper.WaitFrame(5, () => {
                    foreach (var marchView in KingdomView_v2.Instance.MarchesContainer.GetComponentsInChildren<MarchView>()) {
                        if (marchView.marchData.IsMyMarch && marchView.marchData.EndPoint == CoreBase.Game.StudyLocationPoint) {
                            marchView.Tracking = true;
                            break;
                        }
                    }
                });
                StartSpeedUpTutorialChain();
                break;
            // Update: a march in Backing direction stops the listening and shows the final dialog.
            case UpdateTypes.Update:
                if (_currentMarchDirection == MarchDirection.Mining) {
                    StartMiningTutorialChain();
                }
                if (_currentMarchDirection == MarchDirection.Backing) {
                    TutorialManager.Instance.MarchQueueChanged -= MarchQueueChangedHandler;
                    ShowFinalDialog();
                }
                break;
            // Remove detaches the listener without showing any further dialog.
            case UpdateTypes.Remove:
                TutorialManager.Instance.MarchQueueChanged -= MarchQueueChangedHandler;
                break;
        }
        
    }

    /// <summary>
    /// Shows the watch-your-army dialog, whose GoOn action calls ShowSpeedUpDialog.
    /// </summary>
    private void StartSpeedUpTutorialChain() {
        TutorialScreenManager.DialogTutorialScreen.Update(Language.Tutorial.N9_27WatchYourArmyMoveOnMap,
             Language.Common.GoOn, ShowSpeedUpDialog);
        TutorialScreenManager.Show(TutorialScreenManager.DialogTutorialScreen);
    }

    /// <summary>
    /// Only shows the transparent blocked screen.
    /// </summary>
    private void ShowSpeedUpDialog() {
        TutorialScreenManager.Show(TutorialScreenManager.TransparentSolidBlockedScreen);
    }

    /// <summary>
    /// Highlights the boost control of the march in-progress widget and waits for the next opened
    /// panel.
    /// </summary>
    private void FocusOnSpeedUpButtonInProgressWidget() {
        TutorialHelper.FocusOnMarchBoostInProgressWidget();
        TutorialManager.Instance.PanelOpened += FocusOnBoostApplyButton;
    }

    /// <summary>
    /// Runs once, on the next opened panel. It acts only while the march is OnWay and the panel is
    /// a MarchSpeedupPanel, and it first clears the input blocker's fake and additional actions.
    /// </summary>
    private void FocusOnBoostApplyButton(DynamicControl panel) {
        TutorialManager.Instance.PanelOpened -= FocusOnBoostApplyButton;
        if (_currentMarchDirection != MarchDirection.OnWay) {
            return;
        }
        var marchSpeedupPanel = panel as MarchSpeedupPanel;
        if (marchSpeedupPanel == null) {
            TutorialHelper.ErrorHandler("panel is not march speedup panel");
            return;
        }
        Ngui.gui.InputBlockerPanel.FakeAction = null;
        Ngui.gui.InputBlockerPanel.AdditionalAction = null;
        var backgrounControl = marchSpeedupPanel.FindChild<BackgroundControl>();
        var scroll = backgrounControl.FindChild<Scroll>();
        var childs = scroll.GetChilds<ResourceItem>();
        var needScrollCount = 0;
        var count = 0;
        // While _item is unset, picks the first item with a positive count. needScrollCount is
        // that item's 1-based position and count is the total, so the 2nd of 4 items gives a
        // scroll value of 0.5.
        foreach (var child in childs) {
            count++;
            if (_item == null && child.Count > 0) {
                _item = child;
                needScrollCount = count;
            }
        }
        var scrollValue = (float) needScrollCount/count;
        // Attached before the reset, so the spotlight is placed on the first position change after
        // it.
        scroll.ScrollPositionChanged += ScrollPositionChangedHandler;
        scroll.ResetPosition(new Vector2(0, scrollValue));
    }

    /// <summary>
    /// Runs once and skips when no item was picked or it has no use button. Clearing _item lets a
    /// later panel pick again. The spotlight's additional action clears itself, closes all panels
    /// and shows the shaded screen.
    /// </summary>
    private void ScrollPositionChangedHandler(bool byUser, ListBox listBox) {
        var scroll = listBox as Scroll;
        scroll.ScrollPositionChanged -= ScrollPositionChangedHandler;
        if (_item == null || _item.UseButtonGameObject == null) {
            return;
        }
        var btnWidget = _item.UseButtonGameObject.GetComponent<UIWidget>();
        if (btnWidget == null) {
            return;
        }
        _item = null;
        var viewportPos = TutorialHelper.GetViewportPosFromWidget(btnWidget);
        TutorialScreenManager.SpotRectBorderScreen.UpdatePosition(viewportPos);
        TutorialScreenManager.SpotRectBorderScreen.UpdateTargetGameObject(btnWidget.gameObject);
        TutorialScreenManager.SpotRectBorderScreen.UpdateAdditionalAction(() => {
            TutorialScreenManager.SpotRectBorderScreen.UpdateAdditionalAction(null);
            PanelManager.CloseAll(true);
            TutorialScreenManager.Show(TutorialScreenManager.ShadedTutorialScreen);
        });
        TutorialScreenManager.Show(TutorialScreenManager.SpotRectBorderScreen);
    }

    private void StartMiningTutorialChain() {
    }

    /// <summary>
    /// Acts only while the march is Mining and the panel is a WorldLocationDialog. It clears the
    /// input blocker's target, fake and additional actions and spotlights the grab button. The fake
    /// action closes all panels and asks the server to return the march found at that location, by
    /// its timer key.
    /// </summary>
    private void FocusOnWithdrawButton(DynamicControl panel) {
        TutorialManager.Instance.PanelOpened -= FocusOnWithdrawButton;
        if (_currentMarchDirection != MarchDirection.Mining) {
            return;
        }
        Ngui.gui.InputBlockerPanel.TargetObject = null;
        Ngui.gui.InputBlockerPanel.FakeAction = null;
        Ngui.gui.InputBlockerPanel.AdditionalAction = null;
        var locationDialog = panel as WorldLocationDialog;
        if (locationDialog == null) {
            TutorialHelper.ErrorHandler("panel is not world location dialog");
            return;
        }
        var woldBackgroundControl = locationDialog.FindChild<WorldBackgroundControl>();
        var attackButtonBlock = woldBackgroundControl.FindChild<WorldGrabButtonBlock>();
        if (attackButtonBlock == null || attackButtonBlock.ButtonGameObject == null) {
            TutorialHelper.ErrorHandler("no attack button in world location dialog");
            return;
        }
        var btnWidget = attackButtonBlock.ButtonGameObject.GetComponent<UIWidget>();
        if (btnWidget == null) {
            TutorialHelper.ErrorHandler("no UIWidget on attack button in world location dialog");
            return;
        }
        var viewportPos = TutorialHelper.GetViewportPosFromWidget(btnWidget);
        TutorialScreenManager.SpotRectBorderScreen.UpdatePosition(viewportPos);
        TutorialScreenManager.SpotRectBorderScreen.UpdateTargetGameObject(btnWidget.gameObject);
        var locationData = locationDialog.Data.WorldLocation;
        // The march is looked up by location point and city, with the default MarchDirection
        // value.
        var march = DataHelper.GetMarchByPoint(locationData.Data.Point, locationDialog.Data.CityId, default(MarchDirection));
        TutorialScreenManager.SpotRectBorderScreen.UpdateFakeAction(() => {
            TutorialScreenManager.SpotRectBorderScreen.UpdateFakeAction(null);
            PanelManager.CloseAll(true);
            CoreBase.Server.March.Return(locationDialog.Data.CityId, march.TimerKey);
        });
        TutorialScreenManager.Show(TutorialScreenManager.SpotRectBorderScreen);
    }

    /// <summary>
    /// Closes all panels and shows the resources-after-return dialog; GoOn removes the demo
    /// location and finishes the stage.
    /// </summary>
    private void ShowFinalDialog() {
        PanelManager.CloseAll(true);
        TutorialScreenManager.DialogTutorialScreen.Update(Language.Tutorial.N9_46ResourcesWillBeAddedAfterReturnOfYourArmy, Language.Common.GoOn, () => {
            TutorialScreenManager.Show(TutorialScreenManager.ShadedTutorialScreen);
            CoreBase.Game.KingdomManager.RemoveDemoLocation();
            Finish();
        });
        TutorialScreenManager.Show(TutorialScreenManager.DialogTutorialScreen);
    }
}
