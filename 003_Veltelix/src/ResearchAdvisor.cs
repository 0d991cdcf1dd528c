/*
 * Guides the player to start one research in the Academy. The camera moves to the Academy, then
 * the arrow points at the tab at index 1, then at the class item matching Research.Class, then at
 * the tree item matching Research.Type, and finally at that research's improve button. Each stage
 * sets TargetWidget, removes its own trigger and subscribes to the UI event that opens the next
 * stage, so Research must be set before Start. Once the Academy panel is open, changes to the
 * build queue or building manager, another panel opening, a building panel closing or a back press
 * all end the advisor. Stop detaches the handlers held through tabControl, _researchContent and
 * _cleanableItem.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

using Braredex.Vikings.Server.API.Dictionary;

public class ResearchAdvisor : Advisor
{
    /// <summary>
    /// Read by the class and tree stages, so it must be set before those stages run; Stop sets it
    /// back to null.
    /// </summary>
    public DictionaryInfo.Research Research;
    private TabControl tabControl;
    /// <summary>
    /// The open research item content, kept so its Cleaned handler can be detached.
    /// </summary>
    private DynamicControl _cleanableItem;
    private ResearchContent _researchContent;

    public override void Start()
    {
        base.Start();

        BuildingView view = CityView_v2.Instance.GetBuildingViewByType(DictionaryInfo.BuildingType.Academy);

        // Without an Academy view in the city there is nothing to point at.
        if (view == null)
        {
            Stop();
            return;
        }

        CityView_v2.Instance.TutorialShowPlacement(
            view.Building.PlacementId,
            () =>
            {
                // A visible panel other than the Academy cancels the tutorial. With no panel open,
                // the arrow targets the building view.
                if (PanelManager.Instance.IsAnyPanelVisible)
                {
                    BuildingPanel openedPanel = PanelManager.Instance.ActivePanel as BuildingPanel;
                    if (openedPanel == null || openedPanel.GetBuildingType() != DictionaryInfo.BuildingType.Academy)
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

        ViewChanged += ViewSwitchedHandler;
        // The first panel opened after Start goes to OraculOpenedHandler, which accepts only the
        // Academy.
        PanelOpened += OraculOpenedHandler;
    }

    public override void Stop()
    {
        base.Stop();

        Research = null;

        if (tabControl != null)
        {
            tabControl.Changed -= ResearchClassesTabOpenedHanlder;
            tabControl = null;
        }

        if (_researchContent != null)
        {
            _researchContent.ClassSelected -= FocusOnResearchItemInTree;
            _researchContent.ResearchSelected -= FocusOnStartBtnInResearchItemPanel;
            _researchContent = null;
        }

        if (_cleanableItem != null)
        {
            _cleanableItem.Cleaned -= ResearchItemContentCleanedHandler;
            _cleanableItem = null;
        }
    }

    private void OraculOpenedHandler(DynamicControl panel)
    {
        BuildingPanel buildingPanel = panel as BuildingPanel;

        // One-shot: removed before the type check, so the first panel either continues the
        // tutorial or stops it.
        PanelOpened -= OraculOpenedHandler;

        if (buildingPanel == null || buildingPanel.GetBuildingType() != DictionaryInfo.BuildingType.Academy)
        {
            Stop();
            return;
        }

        TargetView = null;

        BuildingContent content = buildingPanel.FindChild<BuildingContent>();

        tabControl = content.FindChild<TabControl>();
        // The arrow always points at the tab at index 1 first. Tab changes then drive
        // ResearchClassesTabOpenedHanlder.
        tabControl.Changed += ResearchClassesTabOpenedHanlder;

        TabButton focusButton = tabControl.GetTabButton(1);

        TargetWidget = focusButton.UIWidget;
        if (TargetWidget == null)
        {
            Stop();
            return;
        }

        // Re-parents and centres the arrow sprite, then gives its widgets consecutive depths from
        // _cachedDepth in child order (40, 41, 42 for three widgets starting at 40).
        Ngui.gui.InputBlockerPanel.ArrowSpriteGameObject.transform.parent = Ngui.gui.InputBlockerPanel.Arrow.transform;
        Ngui.gui.InputBlockerPanel.ArrowSpriteGameObject.transform.localPosition = UnityEngine.Vector3.zero;

        int depth = _cachedDepth;
        foreach (UIWidget widget in Ngui.gui.InputBlockerPanel.ArrowSpriteGameObject.GetComponentsInChildren<UIWidget>())
        {
            widget.depth = depth;
            ++depth;
        }

        // Turning the sprite off and on sends it through Unity's disable and enable callbacks
        // again after these changes.
        Ngui.gui.InputBlockerPanel.ArrowSpriteGameObject.SetActive(false);
        Ngui.gui.InputBlockerPanel.ArrowSpriteGameObject.SetActive(true);

        // From now on, a change to the build queue or building manager, a new panel, a closed
        // building panel or a back press ends the advisor.
        BuildQueueChanged += BuildQueueChangedHandler;
        BuildingManagerChanged += BuildingManagerChangedHandler;

        PanelOpened += AnotherPanelOpenedHandler;
        PanelClosed += OraculClosedHandler;
        
        BackPressed += BackPressedhandler;
    }

    private void BuildQueueChangedHandler(UpdateTypes type, int cityId, List<string> list)
    {
        Stop();
    }

    private void BuildingManagerChangedHandler(UpdateTypes type, int cityId, List<string> list)
    {
        Stop();
    }

    private void AnotherPanelOpenedHandler(DynamicControl panel)
    {
        Stop();
    }

    private void OraculClosedHandler(DynamicControl panel)
    {
        if (panel is BuildingPanel)
        {
            PanelClosed -= OraculClosedHandler;
            Stop();
        }
    }

    private void ResearchClassesTabOpenedHanlder()
    {
        BuildingPanel buildingPanel = PanelManager.Instance.ActivePanel as BuildingPanel;

        if (buildingPanel == null || buildingPanel.GetBuildingType() != DictionaryInfo.BuildingType.Academy)
        {
            Stop();
            return;
        }

        ResearchContent rc = tabControl.FindChild<ResearchContent>();
        _researchContent = rc;
        // Removed before any re-add below, so repeated tab changes do not stack duplicate
        // ClassSelected handlers.
        rc.ClassSelected -= FocusOnResearchItemInTree;

        // The player left the tab at index 1, so the arrow is moved back to that tab's button.
        if (tabControl.SelectedIndex != 1)
        {
            TargetWidget = tabControl.GetTabButton(1).UIWidget;
            Ngui.gui.InputBlockerPanel.ArrowSpriteGameObject.SetActive(false);
            Ngui.gui.InputBlockerPanel.ArrowSpriteGameObject.SetActive(true);
        }
        else
        {
            ResearchClassListContent content = rc.FindChild<ResearchClassListContent>();

            Scroll researchScroll = content.FindChild<Scroll>();
            List<ResearchClassListItem> classList = researchScroll.GetChilds<ResearchClassListItem>();
            // Points at the first class item whose Class equals Research.Class.
            foreach (ResearchClassListItem classItem in classList)
            {
                if (classItem.Class != Research.Class)
                {
                    continue;
                }

                TargetWidget = classItem.UIWidget;
                break;
            }

            if (TargetWidget == null)
            {
                Stop();
                return;
            }

            boundingScroll = researchScroll;

            Ngui.gui.InputBlockerPanel.ArrowSpriteGameObject.SetActive(false);
            Ngui.gui.InputBlockerPanel.ArrowSpriteGameObject.SetActive(true);

            // Selecting a class opens its research tree, which FocusOnResearchItemInTree receives.
            rc.ClassSelected += FocusOnResearchItemInTree;
        }
    }

    private void FocusOnResearchItemInTree(ResearchTreeContent treeContent)
    {
        // Cleared first, so TargetWidget is still null after the loop when no tree entry matches
        // Research.Type, and the advisor stops.
        TargetWidget = null;

        ResearchContent rc = treeContent.Parent as ResearchContent;
        // One-shot: later class selections no longer move the arrow.
        rc.ClassSelected -= FocusOnResearchItemInTree;

        ResearchTreeItem<ResearchType> item = treeContent.FindChild<ResearchTreeItem<ResearchType>>();

        ResearchContextBinding[] researches = item.UIWidget.GetComponentsInChildren<ResearchContextBinding>();
        foreach (ResearchContextBinding researchItem in researches)
        {
            if (researchItem.ResearchType == Research.Type)
            {
                TargetWidget = researchItem.GetComponent<UIWidget>();
                break;
            }
        }

        if (TargetWidget == null)
        {
            Stop();
            return;
        }

        Ngui.gui.InputBlockerPanel.ArrowSpriteGameObject.SetActive(false);
        Ngui.gui.InputBlockerPanel.ArrowSpriteGameObject.SetActive(true);

        rc.ResearchSelected += FocusOnStartBtnInResearchItemPanel;
    }

    private void FocusOnStartBtnInResearchItemPanel(ResearchItemContent itemContent)
    {
        TargetWidget = null;

        ResearchContent rc = itemContent.Parent as ResearchContent;
        // One-shot, like the class stage. The item content is tracked so that its cleaning ends
        // the advisor.
        rc.ResearchSelected -= FocusOnStartBtnInResearchItemPanel;
       
        Scroll scroll = itemContent.FindChild<Scroll>();
        _cleanableItem = itemContent;
        itemContent.Cleaned += ResearchItemContentCleanedHandler;
        boundingScroll = scroll;

        ResearchImproveBlock researchImproveBlock = scroll.FindChild<ResearchImproveBlock>();

        // Without a visible improve block the research cannot be started from here.
        if (researchImproveBlock == null || !researchImproveBlock.Visible)
        {
            Stop();
            return;
        }

        // The arrow target is the UIWidget of the UIButton found under the improve block's button
        // object.
        UIWidget secondArrowWidget = researchImproveBlock.ImproveButtonGameObject.GetComponent<UIWidget>();
        UIButton improveButton = secondArrowWidget.GetComponentInChildren<UIButton>();
        UIWidget btnImproveWidget = improveButton.GetComponent<UIWidget>();

        TargetWidget = btnImproveWidget;
        if (TargetWidget == null)
        {
            Stop();
            return;
        }

        // The arrow direction is forced to a 180-degree rotation on the z axis instead of being
        // chosen automatically.
        this.isForceArrowDirection = true;
        this.ArrowDirection = new Vector3(0, 0, 180f);
        Ngui.gui.InputBlockerPanel.ArrowSpriteGameObject.SetActive(false);
        Ngui.gui.InputBlockerPanel.ArrowSpriteGameObject.SetActive(true);

        // A change to the research queue or research data after this point ends the advisor.
        ResearchQueueChanged += StopAdvisor;
        ResearchChanged += ResearchChangedHandler;
    }

    private void ResearchItemContentCleanedHandler()
    {
        // Detaches and clears the field first, so Stop finds nothing left to detach.
        if (_cleanableItem != null)
        {
            _cleanableItem.Cleaned -= ResearchItemContentCleanedHandler;
            _cleanableItem = null;
        }
        Stop();
    }

    private void StopAdvisor(UpdateTypes v1, List<string> v2)
    {
        Stop();
    }

    private void ResearchChangedHandler(UpdateTypes v1, List<ResearchType> v2)
    {
        Stop();
    }

    private void ViewSwitchedHandler()
    {
        Stop();
    }

    private void BackPressedhandler()
    {
        Stop();
    }
}
