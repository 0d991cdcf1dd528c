/*
 * Walks the player through starting a first research and boosting it, again as one-shot handlers
 * that detach themselves and attach the next step. The path runs from the quest list and
 * start-quest button to a dialog, then to the Academy building, the Race research class, the Race
 * item in its tree and the start-for-resources button. Research queue changes then move focus to
 * the boost button and, on the next change, to the quest button and reward. _itemContent carries
 * the selected research item from the start step to the boost step, and claiming the reward
 * finishes the stage.
 */
using System.Collections.Generic;
using DictionaryInfo;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class StartResearchTutorialStage : TutorialStage {

    /// <summary>
    /// Research item content kept from FocusOnStartBtnInResearchItemPanel so the boost step can
    /// find its progress block; cleared once used.
    /// </summary>
    private ResearchItemContent _itemContent;

    public StartResearchTutorialStage() {

    }

    /// <summary>
    /// Quest id used to find this quest's list item and its reward button.
    /// </summary>
    public override int QuestId {
        get {
            return 347;
        }
    }

    /// <summary>
    /// In progress whenever the user's research queue is not empty.
    /// </summary>
    public override bool IsTaskInProgress {
        get {
            return CoreBase.Game.User.ResearchQueue.Count > 0;
        }
    }

    /// <summary>
    /// An already active quest list is used at once; otherwise the quest button is highlighted and
    /// the list is handled when it opens.
    /// </summary>
    public override void StartTaskSteps() {
        base.StartTaskSteps();
        if (PanelManager.Instance.ActivePanel is QuestListPanel) {
            FocusOnStartResearchQuest(PanelManager.Instance.ActivePanel);
        } else {
            TutorialHelper.FocusOnQuestButton();
            TutorialManager.Instance.PanelOpened += FocusOnStartResearchQuest;
        }
    }

    /// <summary>
    /// Resuming with a research running highlights the free boost in the in-progress widget for the
    /// Race research, and the next queue change points at the quest button.
    /// </summary>
    public override void StartTaskInProgressSteps() { 
        base.StartTaskInProgressSteps();
        TutorialHelper.FocusOnResearchFreeBoostInProgressWidget(ResearchType.Race);
        TutorialManager.Instance.ResearchQueueChanged += FocusOnQuestButton;
    }

    /// <summary>
    /// Reward step: highlight the quest button, then the take-reward button in the next opened
    /// panel.
    /// </summary>
    public override void StartRewardSteps() {
        base.StartRewardSteps();
        TutorialHelper.FocusOnQuestButton();
        TutorialManager.Instance.PanelOpened += FocusOnTakeRewardButton;
    }

    private void FocusOnStartResearchQuest(DynamicControl panel) {
        TutorialManager.Instance.PanelOpened -= FocusOnStartResearchQuest;
        TutorialManager.Instance.PanelOpened += FocusOnStartQuestButton;
        TutorialHelper.FocusOnQuestListItem(panel, QuestId);
    }

    private void FocusOnStartQuestButton(DynamicControl panel) {
        TutorialManager.Instance.PanelOpened -= FocusOnStartQuestButton;
        TutorialHelper.FocusOnStartQuestButton(panel);
        TutorialManager.Instance.PanelClosed += ShowResearchDialog;
    }

    /// <summary>
    /// Fires on the first panel close after the start-quest button and shows the research
    /// advantages dialog, which leads to FocusOnOracul.
    /// </summary>
    private void ShowResearchDialog(DynamicControl panel) {
        TutorialScreenManager.Show(TutorialScreenManager.ShadedTutorialScreen);
        TutorialManager.Instance.PanelClosed -= ShowResearchDialog;
        TutorialScreenManager.DialogTutorialScreen.Update(Language.Tutorial.N4_7AdvantagesOfResearches, Language.Common.GoOn, FocusOnOracul);
        TutorialScreenManager.Show(TutorialScreenManager.DialogTutorialScreen);
    }

    /// <summary>
    /// Spotlights the Academy building. Its fake action clears itself, opens the researches panel
    /// for the current city and shows the shaded screen, and the opened panel goes to
    /// FocusOnResearchBlock.
    /// </summary>
    private void FocusOnOracul() {
        TutorialScreenManager.SpotUnborderedScreen.UpdateFakeAction(() => {
            PanelManager.OpenResearches(CoreBase.Game.User.CurrentCityId, default(ResearchType), -1, false, false, 1);
            TutorialScreenManager.Show(TutorialScreenManager.ShadedTutorialScreen);
            TutorialScreenManager.SpotUnborderedScreen.UpdateFakeAction(null);
        });
        TutorialHelper.FocusOnBuildingOfType(BuildingType.Academy);
        TutorialManager.Instance.PanelOpened += FocusOnResearchBlock;
    }

    /// <summary>
    /// A panel other than BuildingPanel ends the step silently. The Race class item is searched in
    /// the research class list; the spotlight is placed from its tutorial rect while the item's own
    /// widget is the tap target, and selecting a class moves on.
    /// </summary>
    private void FocusOnResearchBlock(DynamicControl panel) {
        TutorialScreenManager.Show(TutorialScreenManager.ShadedTutorialScreen);
        TutorialManager.Instance.PanelOpened -= FocusOnResearchBlock;
        var buildingPanel = panel as BuildingPanel;
        if (buildingPanel == null) {
            return;
        }
        var buildingContent = buildingPanel.FindChild<BuildingContent>();
        var tabControl = buildingContent.FindChild<TabControl>();
        var researchControl = tabControl.FindChild<ResearchContent>();
        var researchClasslistContent = researchControl.FindChild<ResearchClassListContent>();
        var scroll = researchClasslistContent.FindChild<Scroll>();
        var items = scroll.GetChilds<ResearchClassListItem>();
        UIWidget widget = null;
        ResearchClassListItem item = null;
        foreach (var child in items) {
            if (child.Class == ResearchClass.Race) {
                item = child;
                widget = child.UIWidget;
                break;
            }
        }
        if (widget == null) {
            TutorialHelper.ErrorHandler("no widget on research class list item");
            return;
        }
        if (item.TutorialRectGameObject == null) {
            TutorialHelper.ErrorHandler("no tutorial rect object on research class list item");
            return;
        }
        var btnWidget = item.TutorialRectGameObject.GetComponent<UIWidget>();
        if (btnWidget == null) {
            TutorialHelper.ErrorHandler("no widget on tutorial rect object on research class list item"); 
            return;
        }
        var viewportPos = TutorialHelper.GetViewportPosFromWidget(btnWidget);
        TutorialScreenManager.SpotRectBorderScreen.UpdatePosition(viewportPos);
        TutorialScreenManager.SpotRectBorderScreen.UpdateTargetGameObject(widget.gameObject);
        TutorialScreenManager.Show(TutorialScreenManager.SpotRectBorderScreen);
        researchControl.ClassSelected += FocusOnResearchItemInTree;
        // Same pixel scaling as elsewhere: viewport fractions z and w times the screen size.
        Ngui.gui.InputBlockerPanel.AnimationEffectWidth =  (int)(Screen.width * viewportPos.z);
        Ngui.gui.InputBlockerPanel.AnimationEffectHeight = (int)(Screen.height * viewportPos.w);
    }

    /// <summary>
    /// The tree content's parent is cast to ResearchContent to detach this handler and attach the
    /// research-selected one. All bindings are scanned without stopping, so the last Race binding
    /// is the one focused; if none is found the step ends silently.
    /// </summary>
    private void FocusOnResearchItemInTree(ResearchTreeContent treeContent) {
        TutorialScreenManager.Show(TutorialScreenManager.ShadedTutorialScreen);
        var researchPanel = treeContent.Parent as ResearchContent;
        researchPanel.ClassSelected -= FocusOnResearchItemInTree;
        var itemTree = treeContent.FindChild<ResearchTreeItem<ResearchType>>();
        ResearchContextBinding[] childs = itemTree.UIWidget.GetComponentsInChildren<ResearchContextBinding>();
        UIWidget btnWidget = null;
        foreach (var child in childs) {
            if (child.ResearchType == ResearchType.Race) {
                btnWidget = child.GetComponent<UIWidget>();
            }
        }
        if (btnWidget == null) {
            return;
        }
        var viewportPos = TutorialHelper.GetViewportPosFromWidget(btnWidget);
        TutorialScreenManager.SpotRectBorderScreen.UpdatePosition(viewportPos);
        TutorialScreenManager.SpotRectBorderScreen.UpdateTargetGameObject(btnWidget.gameObject);
        TutorialScreenManager.Show(TutorialScreenManager.SpotRectBorderScreen);
        researchPanel.ResearchSelected += FocusOnStartBtnInResearchItemPanel;
    }

    /// <summary>
    /// Keeps the item content for the boost step and highlights the start-for-resources button in
    /// its improve block; the next research queue change moves on.
    /// </summary>
    private void FocusOnStartBtnInResearchItemPanel(ResearchItemContent itemContent) {
        _itemContent = itemContent;
        var researchPanel = itemContent.Parent as ResearchContent;
        researchPanel.ResearchSelected -= FocusOnStartBtnInResearchItemPanel;

        var scroll = itemContent.FindChild<Scroll>();
        var improveBlock = scroll.FindChild<ResearchImproveBlock>();
        TutorialHelper.FocusOnStartForResourcesBtnInImproveBlock(improveBlock);
        TutorialManager.Instance.ResearchQueueChanged += FocusOnBoostResearchBtnInResearchItemPanel;
    }

    /// <summary>
    /// The progress block may still be hidden when the queue changes, so a hidden block is checked
    /// again five frames later and reported as an error if it is still hidden.
    /// </summary>
    private void FocusOnBoostResearchBtnInResearchItemPanel(UpdateTypes v1, List<string> v2) {
        TutorialManager.Instance.ResearchQueueChanged -= FocusOnBoostResearchBtnInResearchItemPanel;

        var scroll = _itemContent.FindChild<Scroll>();
        var progressBlock = scroll.FindChild<ResearchProgressBlock>();
        // The item content is dropped here; the delayed lambda keeps its own reference to
        // progressBlock.
        _itemContent = null;
        if (progressBlock.Visible) {
            TutorialHelper.FocusOnBoostButtonInProgressBlock(progressBlock, true);
        } else {
            Helper.WaitFrame(5, () => {
                if (progressBlock != null && progressBlock.Visible) {
                    TutorialHelper.FocusOnBoostButtonInProgressBlock(progressBlock, true);
                } else {
                    TutorialHelper.ErrorHandler("progress Block not visible in research panel");
                }
            });
        }
        // The following queue change points at the quest button.
        TutorialManager.Instance.ResearchQueueChanged += FocusOnQuestButton;
    }

    /// <summary>
    /// Shared by the boost chain and by a resumed in-progress research.
    /// </summary>
    private void FocusOnQuestButton(UpdateTypes v1, List<string> v2) {
        TutorialManager.Instance.ResearchQueueChanged -= FocusOnQuestButton;
        TutorialHelper.FocusOnQuestButton();
        TutorialManager.Instance.PanelOpened += FocusOnTakeRewardButton;
    }

    /// <summary>
    /// The additional action is set before the reward button is focused; pressing the button clears
    /// the action and finishes the stage.
    /// </summary>
    private void FocusOnTakeRewardButton(DynamicControl panel) {
        TutorialManager.Instance.PanelOpened -= FocusOnTakeRewardButton;
        TutorialScreenManager.SpotRectBorderScreen.UpdateAdditionalAction(() => {
            TutorialScreenManager.SpotRectBorderScreen.UpdateAdditionalAction(null);
            Finish();
        });
        TutorialHelper.FocusOnTakeRewardButton(panel, QuestId);
    }
}
