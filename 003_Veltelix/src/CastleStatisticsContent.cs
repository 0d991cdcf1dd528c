/*
 * Builds a tabbed statistics view for the player's city. CreateControls resolves a shared
 * UserCityStatisticHelper and adds a content host, a tab strip and the tabs, with the button order
 * matching the order of the Tabs list. It then fills the tabs from statistics cached in Data, or
 * requests them and fills the tabs when StatisticReceived runs. The selected tab index is written
 * to Data under TAB_INDEX_KEY on every selection, and is restored on create, Reset and Back.
 * OpenDatails replaces the tab view with a detail view after a frame delay, and Back removes the
 * detail view and brings the tabs back.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class CastleStatisticsContent : BuildingContentControl
{
    // Consts
    public const string TAB_INDEX_KEY = "statisticTabIndex";
    public const string USER_STATISTIC_KEY = "userStatistic";

    // Objects
    protected DynamicControl Content;
    /// <summary>
    /// May be null; SetTabsVisibility checks it before use, so the content also works without an
    /// outer tab control.
    /// </summary>
    protected readonly TabControl TabControl;
    protected StatisticTabsContainer TabsContainer;
    protected StatisticDetails<UserCityStatisticHelper> DetailStatistics;
    protected UserCityStatisticHelper Helper;

    protected override void CreateControls()
    {
        base.CreateControls();

        // The helper is built from this panel's Data, and FillPanel hands it to every tab, so it
        // must exist before statistics are filled.
        Helper = IoCSetup.Resolve<UserCityStatisticHelper>(Data);

        AddTopBorder();

        Content = AddChild<DynamicControl>(new DynamicControl("EmptyControlWithBackground"));
        Content.IsFlexibleHeight = Content.IsFlexibleWidth = true;
        TopSpacing();
        
        AddStatisticContainer();
        AddTabs();
        // Subscribed only after AddTabs, so adding the buttons does not reach SetSelectedTab
        // before Tabs is populated.
        TabsContainer.SelectedTabChanged += OnSelectedTabChanged;

        Data.UserStatistic stats = Data.Get<Data.UserStatistic>(USER_STATISTIC_KEY);
        // Cached statistics are reused without a new request; otherwise StatisticReceived stores
        // them under USER_STATISTIC_KEY and fills the tabs later.
        if (stats == null)
        {
            RequestUserStatistic(CoreBase.Game.User.Id, StatisticReceived);
        }
        else
            FillPanel();
        // Must come after AddTabs because SetSelectedTab indexes into Tabs; the index is read back
        // from Data, so a reopened panel shows the last tab used.
        SetSelectedTab(Data.Get<int>(TAB_INDEX_KEY));
    }

    protected abstract void TopSpacing();

    /// <summary>
    /// Indexes in this list must match the button indexes in TabsContainer.GroupTabs, which holds
    /// as long as tabs are added only through AddTab.
    /// </summary>
    protected List<TownStatisticTab<UserCityStatisticHelper>> Tabs = new List<TownStatisticTab<UserCityStatisticHelper>>(4);

    protected CastleStatisticsContent(TabControl tabControl, string prefabName = null)
    : base(prefabName)
    {
        TabControl = tabControl;
    }

    /// <summary>
    /// Returns false when no detail view is open, so the caller handles the back action itself;
    /// otherwise it restores the default caption and the tab view, and reports the action as
    /// handled.
    /// </summary>
    public override bool Back()
    {
        if (DetailStatistics == null)
            return false;
        
        BuildingPanel.SetToDefaultCaption();

        RemoveDetailStatistics();  
        return true;
    }

    protected virtual void AddStatisticContainer()
    {
        AddChild(TabsContainer = IoCSetup.Resolve<StatisticTabsContainer>());
    }

    protected virtual void AddTabs()
    {
        AddTab(IoCSetup.Resolve<EconomyStatisticTab>(this), TabButtonIcons.StatisticEconomy, Language.Stronghold_Dialog.Economic);
        AddTab(IoCSetup.Resolve<MiliratyStatisticTab>(this), TabButtonIcons.StatisticMilitary, Language.Stronghold_Dialog.Military);
        AddTab(IoCSetup.Resolve<HeroStatisticTab>(), TabButtonIcons.StatisticHero, Language.Stronghold_Dialog.Hero);
        AddTab(IoCSetup.Resolve<PowerStatisticTab>(), TabButtonIcons.StatisticPower, Language.Stronghold_Dialog.Power);
    }

    protected override void Reset()
    {
        base.Reset();
        SetSelectedTab(Data.Get<int>(TAB_INDEX_KEY));
    }

    protected virtual void AddTab(TownStatisticTab<UserCityStatisticHelper> tab, string icon, string text)
    {
        // Adds the button and the tab together, so the tab at position n in Tabs belongs to button
        // n.
        var tabButton = TabsContainer.GroupTabs.AddTab(icon: icon); tabButton.Text = text;
        Tabs.Add(tab);
    }

    protected virtual void OnSelectedTabChanged(int index)
    {
        SetSelectedTab(index);
    }

    /// <summary>
    /// Tabs are created lazily: a tab is added to Content only the first time it is selected. After
    /// that, every other tab is hidden. The index must be lower than Tabs.Count.
    /// </summary>
    private void SetSelectedTab(int index)
    {
        Data.Set(TAB_INDEX_KEY, index);
        TabsContainer.GroupTabs.SelectedTab = index;
        if (!Tabs[index].IsCreated)
        {
            Content.AddChild(Tabs[index]);
        }

        for (int i = 0, len = Tabs.Count; i < len; i++)
        {
            Tabs[i].Visible = i == index;
        }
    }

    /// <summary>
    /// The new detail view is added hidden and filled at once, but it is shown only after
    /// PanelManager.DefaultControlShowFrameDelay frames. UI input stays off until the delayed
    /// callback runs, so no clicks arrive mid-swap.
    /// </summary>
    public void OpenDatails(StatisticDetails<UserCityStatisticHelper> detailStatistics)
    {
        LockUpdate(true);
        UICamera.ProcessEvents = false;

        var prevDetailStatistics = DetailStatistics;
        DetailStatistics = detailStatistics;
        DetailStatistics.Visible = false;
        Content.AddChild(DetailStatistics);

        DetailStatistics.FillStatistics(Helper);
        LockUpdate(false);

        global::Helper.WaitFrame(PanelManager.DefaultControlShowFrameDelay, () =>
        {
            // If the panel is being cleaned, or Back cleared DetailStatistics during the wait, the
            // callback only turns input back on.
            if (IsPanelCleaning || DetailStatistics == null)
            {
                UICamera.ProcessEvents = true;
                return;
            }
            LockUpdate(true);

            PanelCaption = string.Format(Language.Stronghold_Statistics_AnyResourse_Screen.Win_Name, DetailStatistics.GetCaption());

            for (int i = 0, len = Tabs.Count; i < len; i++)
            {
                Tabs[i].Visible = false;
            }             

            // The assignment hides the tab strip and passes the same false to the outer tab
            // control.
            SetTabsVisibility(TabsContainer.Visible = false);

            // The previous detail view is cleaned only after the new one is ready, so the swap
            // shows no empty frame.
            if (prevDetailStatistics != null)
            {
                prevDetailStatistics.Clean();
            }

            DetailStatistics.Visible = true;
            UICamera.ProcessEvents = true;
            LockUpdate(false);
        });
    }

    private void SetTabsVisibility(bool value)
    {
        if (TabControl != null)
            TabControl.SetTabsVisibility(value);
    }

    /// <summary>
    /// The statistics are cached even when Content is null, so a later CreateControls can use them
    /// without asking again.
    /// </summary>
    private void StatisticReceived(Data.UserStatistic stats)
    {
        Data.Set(USER_STATISTIC_KEY, stats);

        if (Content == null)
            return;

        FillPanel();
    }

    /// <summary>
    /// Each tab reads its data through the shared Helper, then a single Update refreshes the
    /// control.
    /// </summary>
    protected void FillPanel()
    {
        for (int i = 0; i < Tabs.Count; i++)
            Tabs[i].FillTab(Helper);                
        Update();
    }

    /// <summary>
    /// Adds no border by default; subclasses can override it to add one.
    /// </summary>
    protected virtual void AddTopBorder()
    {

    }

    /// <summary>
    /// Restores the tab stored in Data and shows the tab strip and the outer tabs again. The tab is
    /// restored even when no detail view was open.
    /// </summary>
    private void RemoveDetailStatistics()
    {
        if (DetailStatistics != null)
        {
            Content.RemoveChild(DetailStatistics);
            DetailStatistics.Clean();
            DetailStatistics = null;
        }

        SetSelectedTab(Data.Get<int>(TAB_INDEX_KEY));
        SetTabsVisibility(TabsContainer.Visible = true);
    }
}
