/*
 * Guides the player through tutorial quest 3 with one-shot TutorialManager event handlers; each
 * one detaches itself, focuses a control through TutorialHelper, and attaches the next. The task
 * route runs through the quest list entry, the start button, an empty resource slot after the
 * quest panel closes, and the stone building in the store, ending at the build-for-resources
 * button. There, a fake action on the forced-arrow screen places the build request. Build queue
 * changes then open the building panel on its free boost and lead to the quest button and the
 * reward button, where Finish is called.
 */
using Data;
using Braredex.Vikings.Server.API.Dictionary;
using System.Collections.Generic;

public class BuildQuarryTutorialStage : TutorialStage
{
    /// <summary>
    /// This stores the panel data from the build button step, which BuildQuarry and
    /// ShowProgressBlock read for the city, placement and building entry.
    /// </summary>
    private PanelData _data;

    public BuildQuarryTutorialStage()
    {

    }

    public override int QuestId
    {
        get { return 3; }
    }

    public override bool IsTaskInProgress
    {
        // Any queued building in the current city counts, whatever its type.
        get { return CoreBase.Game.User.CurrentCity.BuildingsQueue.Count > 0; }
    }

    public override void StartTaskSteps()
    {
        base.StartTaskSteps();

        DynamicControl ActivePanel = PanelManager.Instance.ActivePanel;
        // When the quest list is already active, the quest entry is focused directly; otherwise
        // the quest button is highlighted and the list is awaited.
        if (ActivePanel is QuestListPanel)
        {
            FocusOnBuildQuarryQuest(ActivePanel);
        }
        else
        {
            TutorialHelper.FocusOnQuestButton();
            TutorialManager.Instance.PanelOpened += FocusOnBuildQuarryQuest;
        }
    }

    public override void StartTaskInProgressSteps()
    {
        // The base stage logic runs before the stone boost widget is focused.
        base.StartTaskInProgressSteps();
        TutorialHelper.FocusOnBuildingFreeBoostInProgressWidget(DictionaryInfo.BuildingType.Stone);
        TutorialManager.Instance.BuildQueueChanged += FocusOnQuestButton;
    }

    public override void StartRewardSteps()
    {
        base.StartRewardSteps();
        TutorialHelper.FocusOnQuestButton();
        TutorialManager.Instance.PanelOpened += FocusOnTakeRewardButton;
    }

    #region TaskStepsStarters

    private void FocusOnBuildQuarryQuest(DynamicControl panel)
    {
        // The handler detaches before attaching the next one, so a single PanelOpened event
        // advances only one step.
        TutorialManager.Instance.PanelOpened -= FocusOnBuildQuarryQuest;
        TutorialManager.Instance.PanelOpened += FocusOnStartQuestButton;
        TutorialHelper.FocusOnQuestListItem(panel, QuestId);
    }

    private void FocusOnStartQuestButton(DynamicControl panel)
    {
        TutorialManager.Instance.PanelOpened -= FocusOnStartQuestButton;
        TutorialHelper.FocusOnStartQuestButton(panel);
        // The next step reacts to a panel closing, not opening, so the slot appears once the quest
        // panel is gone.
        TutorialManager.Instance.PanelClosed += FocusOnEmptyBuildingSlot;
    }

    private void FocusOnEmptyBuildingSlot(DynamicControl panel)
    {
        TutorialManager.Instance.PanelClosed -= FocusOnEmptyBuildingSlot;
        TutorialHelper.FocusOnEmptyBuildingSlotOfType(DictionaryInfo.PlacementType.Resource);
        TutorialManager.Instance.PanelOpened += FocusOnQuarryInBuildingsPanel;
    }

    private void FocusOnQuarryInBuildingsPanel(DynamicControl panel)
    {
        TutorialManager.Instance.PanelOpened -= FocusOnQuarryInBuildingsPanel;
        TutorialHelper.FocusOnBuildingInBuildingStoreOfType(panel, DictionaryInfo.BuildingType.Stone);
        TutorialManager.Instance.PanelOpened += FocusOnBuildForResourcesBtn;
    }

    private void FocusOnBuildForResourcesBtn(DynamicControl panel)
    {
        TutorialManager.Instance.PanelOpened -= FocusOnBuildForResourcesBtn;

        _data = panel.Data;
        // The shared forced-arrow screen now runs BuildQuarry in place of the button's own action,
        // and BuildQuarry removes it again.
        TutorialScreenManager.SpotRectBorderForceArrowDirectionScreen.UpdateFakeAction(BuildQuarry);
        TutorialHelper.FocusOnBuildForResourcesButton(panel);
    }

    #endregion

    private void BuildQuarry()
    {
        TutorialScreenManager.SpotRectBorderForceArrowDirectionScreen.UpdateFakeAction(null);
        // The hook is removed and the shaded solid screen is shown before anything is sent to the
        // server.
        TutorialScreenManager.Show(TutorialScreenManager.ShadedTutorialScreen);
        // When _data is null, nothing is requested and the chain ends with the shaded screen left
        // up.
        if (_data != null)
        {
            // The request passes the city, the id from the data's "building" entry, the placement,
            // 1 and ObtainType.Resources.
            CoreBase.Server.Building.Build(_data.CityId, _data.Get<DictionaryInfo.Building>("building").Id, _data.PlacementId, 1, ObtainType.Resources);
            TutorialManager.Instance.BuildQueueChanged += ShowProgressBlock;
        }
    }

    private void ShowProgressBlock(UpdateTypes type, int cityId, List<string> list)
    {
        TutorialManager.Instance.BuildQueueChanged -= ShowProgressBlock;
        // The placed building is looked up from the saved placement and city, and its panel is
        // then opened by the next line.
        var buildingData = DataHelper.GetBuildingByPlacementId(_data.PlacementId, _data.CityId);

        PanelManager.OpenBuildingPanel(buildingData);
        TutorialManager.Instance.PanelOpened += ShowFreeBuildingBoostDialog;
    }

    private void ShowFreeBuildingBoostDialog(DynamicControl panel)
    {
        TutorialManager.Instance.PanelOpened -= ShowFreeBuildingBoostDialog;
        // The next queue change after the boost button is focused moves on to the quest button.
        TutorialManager.Instance.BuildQueueChanged += FocusOnQuestButton;
        TutorialHelper.FocusOnFreeBoostButtonInBuildingProgressBlock(panel);
    }

    private void FocusOnQuestButton(UpdateTypes type, int cityId, List<string> list)
    {
        TutorialManager.Instance.BuildQueueChanged -= FocusOnQuestButton;
        TutorialHelper.FocusOnQuestButton();
        TutorialManager.Instance.PanelOpened += FocusOnTakeRewardButton;
    }

    private void FocusOnTakeRewardButton(DynamicControl panel)
    {
        TutorialManager.Instance.PanelOpened -= FocusOnTakeRewardButton;
        // The lambda detaches itself from the shared SpotRectBorderScreen before calling Finish,
        // so the screen cannot end this stage a second time.
        TutorialScreenManager.SpotRectBorderScreen.UpdateAdditionalAction(() =>
        {
            TutorialScreenManager.SpotRectBorderScreen.UpdateAdditionalAction(null);
            Finish();
        });
        TutorialHelper.FocusOnTakeRewardButton(panel, QuestId);
    }
}
