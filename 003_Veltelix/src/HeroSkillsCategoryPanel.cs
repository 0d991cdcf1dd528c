/*
 * Builds a captioned panel with two tabs, each holding a skill tree: the main skills and the
 * monster skills. Both trees receive the "setId" from the panel data. Their Clicked events go to
 * one handler that opens a details panel for the chosen skill, choosing the hero-set details panel
 * when setId is positive. A "tabIndex" in the panel data selects the starting tab.
 */
using DictionaryInfo;
using Braredex.Vikings.Server.API;
using UnityEngine;

public class HeroSkillsCategoryPanel : CaptionPanel
{
    protected TabControl _tab;

    /// <summary>
    /// Empty hook that subclasses override; it runs after the tab control is added and before the
    /// tabs are created.
    /// </summary>
    protected virtual void TopBorder()
    {
    }

    /// <summary>
    /// Counter icon sprite for each tab: the monster tree gets one name, the main tree the other.
    /// </summary>
    protected virtual string SetIconsName(bool isMonster)
    {
        return isMonster ? "green_1" : "blue_1";
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        Caption = Language.PalaceWarrior_HeroSkills_Screen.Win_Name;
        DontCleanPanel = true;
        _tab = new TabControl("HeroSKillsTabButton", "TabControl");
        AddChild<TabControl>(_tab, -1);
        TopBorder();
        int setId = this.Data.Get<int>("setId");
        // The false and true arguments given to Resolve mark the main and monster trees, matching
        // the SetIconsName(false) and SetIconsName(true) calls beside them.
        SkillTreeItem resPanel = IoCSetup.Resolve<SkillTreeItem>("Hero/Tree/HeroSkillsTree", false, setId);
        resPanel.Clicked += new Parameter2Handler<int, HumanDataProvider>(ClickedHandler);
        TabButton tabButton = CreateTab(resPanel, Language.PalaceWarrior_HeroSkills_Screen.TabMainSkills, TabButtonIcons.NormalSkills, SetIconsName(false));
        resPanel.TreeTabButton = tabButton;
        resPanel = IoCSetup.Resolve<SkillTreeItem>("Hero/Tree/HeroSkillsTreeMonster", true, setId);
        resPanel.Clicked += new Parameter2Handler<int, HumanDataProvider>(ClickedHandler);
        tabButton = CreateTab(resPanel, Language.PalaceWarrior_HeroSkills_Screen.TabInvadersSkills, TabButtonIcons.MonsterSkills, SetIconsName(true));
        resPanel.TreeTabButton = tabButton;
        resPanel.UpdatePoints();
        if (this.Data.Contain("tabIndex"))
        {
            _tab.SetSelectedIndex(this.Data.Get<int>("tabIndex"), false);
        }
    }

    /// <summary>
    /// Returns null when _tab is not yet created. In that case the caller stores a null
    /// TreeTabButton.
    /// </summary>
    private TabButton CreateTab(DynamicControl tabContent, string tabName, string spriteIcon, string counterSpriteIcon)
    {
        if (_tab == null)
        {
            return null;
        }

        TabButton result = _tab.AddTab(tabContent, spriteIcon);
        result.Text = tabName;
        result.CounterSpriteIcon = counterSpriteIcon;
        return result;
    }

    /// <summary>
    /// With setId 0 or below, opens the ordinary details panel with the city, skill and provider.
    /// Otherwise it also copies "notEditable" and "setId" into the new panel data and opens the
    /// hero-set details panel.
    /// </summary>
    private void ClickedHandler(int skillId, HumanDataProvider humanProvider)
    {
        var setId = this.Data.Get<int>("setId");
        var panelData = new PanelData { CityId = this.Data.CityId, SkillId = skillId, HumanProvider = humanProvider };
        if (setId <= 0)
        {
            PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<HeroSkillDetailsPanel>(), panelData);
        } else {
            panelData.Set("notEditable", this.Data.Get<bool>("notEditable"));
            panelData.Set("setId", this.Data.Get<int>("setId"));
            PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<HeroSetSkillDetailsPanel>(), panelData);
        }
    }
}
