using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;
using Data;
using UnityEngine;

/// <summary>
/// The steps the tutorial stages share: each finds one control (a button on a panel, an item of a
/// list, a plot or building of the city, an entry of the progress widget) and points a tutorial
/// screen at it, so that the player's tap goes to that control. A control that cannot be found ends
/// the step through ErrorHandler.
/// </summary>
public static class TutorialHelper
{
    /// <summary>
    /// The share of the screen that the spot takes around a plot or building of the city.
    /// </summary>
    private const float MapObjectSpotWidth = 0.2f;
    private const float MapObjectSpotHeight = 0.1f;

    /// <summary>
    /// The quest whose panel, opened from the quest list, gets its take-reward button pointed at.
    /// </summary>
    private static int _rewardQuestId;

    /// <summary>
    /// Logs why the tutorial cannot go on and hands the input back to the player.
    /// </summary>
    public static void ErrorHandler(string message)
    {
        CoreBase.LogError("Tutorial: {0}", message);
        TutorialScreenManager.Show(TutorialScreenManager.EmptyTutorialScreen);
    }

    /// <summary>
    /// The widget's centre (x, y) and size (z, w) as fractions of the screen.
    /// </summary>
    public static Vector4 GetViewportPosFromWidget(UIWidget widget)
    {
        Vector3[] corners = widget.worldCorners;
        Vector3 bottomLeft = Ngui.Camera.WorldToViewportPoint(corners[0]);
        Vector3 topRight = Ngui.Camera.WorldToViewportPoint(corners[2]);
        return new Vector4((bottomLeft.x + topRight.x) / 2f, (bottomLeft.y + topRight.y) / 2f,
            topRight.x - bottomLeft.x, topRight.y - bottomLeft.y);
    }

    /// <summary>
    /// Closes the panels and points at the quest button, which opens the quest list.
    /// </summary>
    public static void FocusOnQuestButton()
    {
        PanelManager.CloseAll(true);
        GameObject button = Ngui.gui.LeftPanel.QuestButtonGameObject;
        UIWidget widget = button != null ? button.GetComponent<UIWidget>() : null;
        if (widget == null)
        {
            ErrorHandler("no widget on quest button");
            return;
        }
        Focus(TutorialScreenManager.SpotRoundBorderScreen, widget, button);
    }

    public static void FocusOnQuestListItem(DynamicControl panel, int questId)
    {
        var questList = panel as QuestListPanel;
        if (questList == null)
        {
            ErrorHandler("panel is not quest list panel");
            return;
        }
        QuestListItem item = questList.GetChilds<QuestListItem>(true).Find(i => i.Quest.Id == questId);
        if (item == null || item.UIWidget == null)
        {
            ErrorHandler("no quest " + questId + " in quest list");
            return;
        }
        FocusOnScrollItem(item, TutorialScreenManager.SpotRectBorderScreen);
    }

    /// <summary>
    /// The quest is taken up by leaving the quest panels for the task, so the tap on the quest
    /// closes them.
    /// </summary>
    public static void FocusOnStartQuestButton(DynamicControl panel)
    {
        var questPanel = panel as QuestPanel;
        // The panel's root holds its panel; its widgets lie below it.
        UIWidget widget = questPanel != null && questPanel.Instance != null ? questPanel.Instance.GetComponentInChildren<UIWidget>() : null;
        if (widget == null)
        {
            ErrorHandler("panel is not quest panel");
            return;
        }
        ObjectSelectionTutorialScreen screen = TutorialScreenManager.SpotRectBorderScreen;
        screen.UpdateFakeAction(() =>
        {
            screen.UpdateFakeAction(null);
            PanelManager.CloseAll(true);
        });
        Focus(screen, widget, questPanel.Instance);
    }

    /// <summary>
    /// On the quest list the quest's item is pointed at first, and the take-reward button once its
    /// quest panel opens.
    /// </summary>
    public static void FocusOnTakeRewardButton(DynamicControl panel, int questId)
    {
        var questList = panel as QuestListPanel;
        if (questList != null)
        {
            QuestListItem item = questList.GetChilds<QuestListItem>(true).Find(i => i.Quest.Id == questId);
            if (item == null || item.UIWidget == null)
            {
                ErrorHandler("no quest " + questId + " in quest list");
                return;
            }
            _rewardQuestId = questId;
            TutorialManager.Instance.PanelOpened += RewardQuestPanelOpenedHandler;
            FocusOnScrollItem(item, TutorialScreenManager.TransparentObjectBlockedWithArrowScreen);
            return;
        }
        var questPanel = panel as QuestPanel;
        if (questPanel == null || questPanel.Data == null || questPanel.Data.QuestKey != questId)
        {
            ErrorHandler("panel is not quest panel of quest " + questId);
            return;
        }
        FocusOnCommand(questPanel, "TakeAwardClick", TutorialScreenManager.SpotRectBorderScreen);
    }

    /// <summary>
    /// Moves the city camera to a free plot of the type and points at it; the plot opens the
    /// building store.
    /// </summary>
    public static void FocusOnEmptyBuildingSlotOfType(DictionaryInfo.PlacementType placementType)
    {
        CellView cell = CityView_v2.Instance.GetRandomCellViewOfType(placementType);
        if (cell == null)
        {
            ErrorHandler("no empty building slot of type " + placementType);
            return;
        }
        FocusOnMapObject(cell.PlacementId, cell.gameObject, TutorialScreenManager.SpotRoundBorderScreen);
    }

    public static void FocusOnBuildingOfType(DictionaryInfo.BuildingType buildingType)
    {
        BuildingView view = CityView_v2.Instance.GetBuildingViewByType(buildingType);
        if (view == null)
        {
            ErrorHandler("no building of type " + buildingType + " in city");
            return;
        }
        FocusOnMapObject(view.Building.PlacementId, view.gameObject, TutorialScreenManager.SpotUnborderedScreen);
    }

    public static void FocusOnBuildingInBuildingStoreOfType(DynamicControl panel, DictionaryInfo.BuildingType buildingType)
    {
        var store = panel as BuildingsStorePanel;
        if (store == null)
        {
            ErrorHandler("panel is not buildings store panel");
            return;
        }
        BuildingsStoreItem item = store.GetChilds<BuildingsStoreItem>(true).Find(i => i.Building != null && i.Building.Type == buildingType);
        if (item == null || item.UIWidget == null)
        {
            ErrorHandler("no building of type " + buildingType + " in buildings store");
            return;
        }
        FocusOnScrollItem(item, TutorialScreenManager.SpotRectBorderScreen);
    }

    /// <summary>
    /// The build button of a building panel opened for a plot; the arrow keeps its forced turn.
    /// </summary>
    public static void FocusOnBuildForResourcesButton(DynamicControl panel)
    {
        BuildingImproveBlock block = panel != null ? FindFirst<BuildingImproveBlock>(panel) : null;
        if (block == null)
        {
            ErrorHandler("no improve block in building panel");
            return;
        }
        FocusOnImproveButton(block, TutorialScreenManager.SpotRectBorderForceArrowDirectionScreen);
    }

    public static void FocusOnStartForResourcesBtnInImproveBlock(ResearchImproveBlock improveBlock)
    {
        if (improveBlock == null)
        {
            ErrorHandler("no improve block in research panel");
            return;
        }
        FocusOnImproveButton(improveBlock, TutorialScreenManager.SpotRectBorderScreen);
    }

    public static void FocusOnFreeBoostButtonInBuildingProgressBlock(DynamicControl panel)
    {
        BuildingProgressBlock block = panel != null ? FindFirst<BuildingProgressBlock>(panel) : null;
        if (block == null)
        {
            ErrorHandler("no progress block in building panel");
            return;
        }
        FocusOnBoostButtonInProgressBlock(block, true);
    }

    /// <summary>
    /// Points at the free boost button of the block, or at its paid boost button.
    /// </summary>
    public static void FocusOnBoostButtonInProgressBlock(ProgressBlock progressBlock, bool isFreeBoost)
    {
        FocusOnCommand(progressBlock, isFreeBoost ? "FreeBoostClick" : "BoostClick", TutorialScreenManager.SpotRectBorderScreen);
    }

    public static void FocusOnBuildingFreeBoostInProgressWidget(DictionaryInfo.BuildingType buildingType)
    {
        foreach (ProgressItem item in Ngui.gui.ProgressWidget.Items)
        {
            var buildingItem = item as BuildingProgressItem;
            if (buildingItem != null && buildingItem.QueueData.Building.Type == buildingType)
            {
                FocusOnProgressItemButton(buildingItem.FreeBoostGameObject);
                return;
            }
        }
        ErrorHandler("no building of type " + buildingType + " in progress widget");
    }

    public static void FocusOnResearchFreeBoostInProgressWidget(ResearchType researchType)
    {
        foreach (ProgressItem item in Ngui.gui.ProgressWidget.Items)
        {
            var research = item.TimerData as ResearchData;
            if (item is ResearchProgressItem && research != null && research.Type == researchType)
            {
                FocusOnProgressItemButton(item.FreeBoostGameObject);
                return;
            }
        }
        ErrorHandler("no research " + researchType + " in progress widget");
    }

    /// <summary>
    /// The speed-up button of the first march in the progress widget.
    /// </summary>
    public static void FocusOnMarchBoostInProgressWidget()
    {
        foreach (ProgressItem item in Ngui.gui.ProgressWidget.Items)
        {
            if (!(item is MarchProgressItem))
            {
                continue;
            }
            // The speed-up button lies in the same row of the widget as the item's free boost
            // button.
            GameObject freeBoost = item.FreeBoostGameObject;
            NguiItemDataContext row = freeBoost != null ? NguiUtils.GetComponentInParentsAs<NguiItemDataContext>(freeBoost) : null;
            FocusOnProgressItemButton(row != null ? FindCommandObject(row.gameObject, "Accelerate") : null);
            return;
        }
        ErrorHandler("no march in progress widget");
    }

    private static void RewardQuestPanelOpenedHandler(DynamicControl panel)
    {
        TutorialManager.Instance.PanelOpened -= RewardQuestPanelOpenedHandler;
        FocusOnTakeRewardButton(panel, _rewardQuestId);
    }

    private static void Focus(ObjectSelectionTutorialScreen screen, UIWidget widget, GameObject target)
    {
        screen.UpdatePosition(GetViewportPosFromWidget(widget));
        screen.UpdateTargetGameObject(target);
        TutorialScreenManager.Show(screen);
    }

    /// <summary>
    /// Scrolls the item into view and points at it a frame later, once the scroll has moved.
    /// </summary>
    private static void FocusOnScrollItem(DynamicControl item, ObjectSelectionTutorialScreen screen)
    {
        var scroll = item.Parent as ListBox;
        if (scroll == null)
        {
            Focus(screen, item.UIWidget, item.Instance);
            return;
        }
        scroll.ShowItem(item.IndexInParent);
        TutorialScreenManager.Show(TutorialScreenManager.ShadedTutorialScreen);
        Helper.Wait1Frame(() => Focus(screen, item.UIWidget, item.Instance));
    }

    private static void FocusOnImproveButton(ImproveBlock block, ObjectSelectionTutorialScreen screen)
    {
        GameObject improveButton = block.ImproveButtonGameObject;
        UIWidget widget = improveButton != null ? improveButton.GetComponent<UIWidget>() : null;
        if (widget == null)
        {
            ErrorHandler("no improve button in improve block");
            return;
        }
        UIButton button = improveButton.GetComponentInChildren<UIButton>();
        Focus(screen, widget, button != null ? button.gameObject : improveButton);
    }

    private static void FocusOnCommand(DynamicControl control, string command, ObjectSelectionTutorialScreen screen)
    {
        GameObject button = control != null && control.Instance != null ? FindCommandObject(control.Instance, command) : null;
        UIWidget widget = button != null ? button.GetComponent<UIWidget>() : null;
        if (widget == null)
        {
            ErrorHandler("no " + command + " button");
            return;
        }
        Focus(screen, widget, button);
    }

    private static void FocusOnProgressItemButton(GameObject button)
    {
        UIWidget widget = button != null ? button.GetComponent<UIWidget>() : null;
        if (widget == null)
        {
            ErrorHandler("no button on progress widget item");
            return;
        }
        Focus(TutorialScreenManager.SpotRectBorderScreen, widget, button);
    }

    /// <summary>
    /// The object under root whose click binding runs the command.
    /// </summary>
    private static GameObject FindCommandObject(GameObject root, string command)
    {
        foreach (NguiCommandBinding binding in root.GetComponentsInChildren<NguiCommandBinding>(true))
        {
            if (binding.Path == command)
            {
                return binding.gameObject;
            }
        }
        return null;
    }

    private static T FindFirst<T>(DynamicControl control) where T : DynamicControl
    {
        List<T> found = control.GetChilds<T>(true);
        return found.Count > 0 ? found[0] : null;
    }

    /// <summary>
    /// Moves the city camera to the plot, then points at the object on it with a spot of fixed
    /// size around its centre.
    /// </summary>
    private static void FocusOnMapObject(int placementId, GameObject target, ObjectSelectionTutorialScreen screen)
    {
        TutorialScreenManager.Show(TutorialScreenManager.ShadedTutorialScreen);
        System.Action focus = () =>
        {
            Vector3 centre = CameraHelper.Instance.TargetCamera.WorldToViewportPoint(target.transform.position);
            screen.UpdatePosition(new Vector4(centre.x, centre.y, MapObjectSpotWidth, MapObjectSpotHeight));
            screen.UpdateTargetGameObject(target);
            TutorialScreenManager.Show(screen);
        };
        if (!CityView_v2.Instance.TutorialShowPlacement(placementId, focus))
        {
            focus();
        }
    }
}
