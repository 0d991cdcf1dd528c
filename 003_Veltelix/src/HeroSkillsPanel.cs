/*
 * Shows a single captioned hero skill tree. A click in the tree opens HeroSkillDetailsPanel with
 * the current city, the clicked skill id and the provider that the tree passes along.
 */
using Braredex.Vikings.Server.API;
using UnityEngine;

public class HeroSkillsPanel : CaptionPanel
{
    private SkillTreeItem _researchContent;

    public HeroSkillsPanel()
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        DontCleanPanel = true;
        Caption = Language.PalaceWarrior_HeroSkills_Screen.Win_Name;
        // The false argument matches the main-skill tree in the tab panel.
        _researchContent = IoCSetup.Resolve<SkillTreeItem>("Hero/HeroSkillsTree", false);
        _researchContent.Clicked += ClickedHandler;
        AddChild<SkillTreeItem>(_researchContent, -1);
    }

    private void ClickedHandler(int skillId, HumanDataProvider humanProvider)
    {
        PanelData panelData = new PanelData { CityId = Data.CityId, SkillId = skillId, HumanProvider = humanProvider };
        PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<HeroSkillDetailsPanel>(), panelData);
    }
}
