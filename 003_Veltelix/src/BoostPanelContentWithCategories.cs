/*
 * Builds a boost panel with a content area and a tab strip that switches between category pages.
 * Each AddTab call appends a button to the strip and a page to Tabs, so a button's position is
 * also its page's index. Selecting a tab stores that index in Data under TAB_INDEX_KEY, and
 * CreateControls reads it back to reopen the last tab. Pages are attached to Content only when
 * first shown.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API;
using Dictionary = Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class BoostPanelContentWithCategories : VerticalDynamicContent
{
    public const string TAB_INDEX_KEY = "boostTabIndex";

    /// <summary>
    /// Position of FavoritesBoostTab in the default AddTabs order: it is added fifth, so its index
    /// is 4.
    /// </summary>
    public const int FAVORITE_BOOST_INDEX = 4;
    
    protected DynamicControl Content;
    protected BoostPanelTabsContainer TabsContainer;
    protected List<DynamicControl> Tabs = new List<DynamicControl>(5);

    public BoostPanelContentWithCategories(string prefabName = null) : base(prefabName, 768)
    {
        _layoutType = LayoutType.Vertical;
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        Content = AddChild(new DynamicControl("EmptyControlWithBackground"), -1);
        Content.IsFlexibleHeight = Content.IsFlexibleWidth = true;

        // The container must exist before AddTabs runs, since AddTab adds its buttons to
        // TabsContainer.GroupTabs.
        AddTabsContainer();
        AddTabs();

        TabsContainer.SelectedTabChanged += OnSelectedTabChanged;
        SetSelectedTab(Data.Get<int>(TAB_INDEX_KEY));
    }

    protected virtual void AddTabsContainer()
    {
        AddChild(TabsContainer = IoCSetup.Resolve<BoostPanelTabsContainer>(), -1);
    }

    protected virtual void AddTabs()
    {
        AddTab(IoCSetup.Resolve<BoostCategoryGroupTab>(Dictionary.BoostSubcategory.Military), TabButtonIcons.StatisticMilitary, Language.Items_Store_Dialog.Tab_Military);
        AddTab(IoCSetup.Resolve<BoostCategoryGroupTab>(Dictionary.BoostSubcategory.Resource), TabButtonIcons.Resources, Language.Items_Store_Dialog.Tab_Resource);
        AddTab(IoCSetup.Resolve<BoostCategoryGroupTab>(Dictionary.BoostSubcategory.Devlopement), TabButtonIcons.DevelopBoostTab, Language.Boosts.Development_Tab);
        AddTab(IoCSetup.Resolve<BoostCategoryGroupTab>(Dictionary.BoostSubcategory.Shaman), TabButtonIcons.LeaderBoostTab, Language.Boosts.HeroOrShaman_Tab);
        AddTab(IoCSetup.Resolve<FavoritesBoostTab>(), TabButtonIcons.FavoriteBoostTab, Language.Boosts.Favorites_Tab);
    }

    protected virtual void AddTab(DynamicControl tab, string icon, string text)
    {
        var tabButton = TabsContainer.GroupTabs.AddTab(null, icon); 
        tabButton.Text = text;
        Tabs.Add(tab);
    }

    /// <summary>
    /// Index must lie within 0..Tabs.Count-1, or the list indexer throws. Example: on its first
    /// selection, index 2 attaches the development page to Content, shows it and hides the other
    /// four pages.
    /// </summary>
    private void SetSelectedTab(int index)
    {
        Data.Set(TAB_INDEX_KEY, index);
        TabsContainer.GroupTabs.SelectedTab = index;

        if (!Tabs[index].IsCreated)
        {
            Content.AddChild(Tabs[index], -1);
        }

        for (int i = 0, count = Tabs.Count; i < count; i++)
        {
            Tabs[i].Visible = (i == index);
        }
    }

    protected virtual void OnSelectedTabChanged(int index)
    {
        SetSelectedTab(index);
    }
}
