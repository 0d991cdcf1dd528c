/*
 * Tab control for the council panel that tries to start the counselor-hire tutorial advisor. It
 * tries when a CouncilContent tab is added, when the control becomes visible, and after a
 * building-queue change while the city has no counselors but has a council building. It also tries
 * when a panel closes while this control's parent panel is the active one. Subscriptions are made
 * in CreateControls and removed in Clean. TryShowCounselorActivationTutorial itself decides
 * whether the advisor may start.
 */
using System.Collections.Generic;
using DictionaryInfo;

public class CouncilTabControl : TabControl
{
    public CouncilTabControl(string buttonPrefabName = null, string tabsPrefabName = null, string prefabName = null) : base(buttonPrefabName, tabsPrefabName, prefabName) { }

    protected override void CreateControls()
    {
        base.CreateControls();

        CoreBase.Game.BuildingManager.QueueChanged += BuildingQueueChangedHandler;

        PanelManager.Instance.PanelClosed += PanelClosedHandler;
    }

    public override TabButton AddTab(DynamicControl tab, string spriteIcon, string tabPrefab = null)
    {
        TabButton tabButton = base.AddTab(tab, spriteIcon, tabPrefab);

        if(tab is CouncilContent)
        {
            // Tries only for the council content tab; other tabs are added without any check.
            TryShowCounselorActivationTutorial();
        }

        return tabButton;
    }

    public override void Clean()
    {
        base.Clean();

        PanelManager.Instance.PanelClosed -= PanelClosedHandler;

        CoreBase.Game.BuildingManager.QueueChanged -= BuildingQueueChangedHandler;
    }

    protected override void VisibleChanged()
    {
        base.VisibleChanged();

        if(Visible)
        {
            TryShowCounselorActivationTutorial();
        }
    }

    private void BuildingQueueChangedHandler(UpdateTypes type, int cityId, List<string> keys)
    {
        // A city that already has any counselor never triggers the tutorial from queue changes.
        if(CoreBase.Game.User.CurrentCity.Counselors.Count > 0)
        {
            return;
        }

        Data.BuildingData buildingData = DataHelper.GetBuildingByType(BuildingType.Council, CoreBase.Game.User.CurrentCityId);
        if(buildingData == null)
        {
            return;
        }

        if(Visible)
        {
            TryShowCounselorActivationTutorial();
        }
    }

    private void PanelClosedHandler(DynamicControl v)
    {
        // Only a closing panel that leaves this control's own panel on top leads to the tutorial
        // check.
        if(ParentPanel == PanelManager.Instance.ActivePanel)
        {
            TryShowCounselorActivationTutorial();
        }
    }

    private void TryShowCounselorActivationTutorial()
    {
        // An advisor that is running or finished is never restarted.
        if(TutorialManager.CounselorHireAdvisor.IsStarted || TutorialManager.CounselorHireAdvisor.IsAllStepsDone)
        {
            return;
        }

        Data.BuildingData data = DataHelper.GetBuildingByType(BuildingType.Council, CoreBase.Game.User.CurrentCityId);
        if(data == null)
        {
            return;
        }

        // Skips while the council is below level 1 and DataHelper.IsBuildingInQueue(key, 0)
        // reports it queued; every other level or queue state goes on to start the advisor.
        if(data.Level < 1 && DataHelper.IsBuildingInQueue(data.Key, 0))
        {
            return;
        }

        TutorialManager.Instance.SetActiveAdvisor(TutorialManager.CounselorHireAdvisor);
    }
}
