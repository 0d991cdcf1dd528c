/*
 * Competitions window with a caption and a tab control holding two tabs, one for regular
 * competitions and one for invaders and bonus events. Each tab's content is resolved from the IoC
 * container by tab type. CreateControls runs the TopBorder hook before the tabs, and subclasses
 * can replace InitializeTabs.
 */
using System.Collections.Generic;
using Assets.Core.Scripts.NGUIScripts.Dynamic.Panels.CompetitionsPanel.Controls;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class CompetitionsPanel : CaptionPanel, ICompetitionsPanel
{
    private BackgroundControl _background;
    protected Scroll _scroll;

    private DynamicControl _messageBlock;

    private Dictionary<int, DynamicControl> _events;
    protected TabControl _tab;

    public CompetitionsPanel()
	{
	}

    protected override void CreateControls()
    {
        base.CreateControls();
        DontCleanPanel = true;
        PanelCaption = Language.DailyCompetitions_Dialog.Win_Name;
        TopBorder();
        InitializeTabs();
    }

    protected virtual void InitializeTabs()
    {
        _tab = new TabControl();
        this.AddChild(_tab);
        CreateTab(IoCSetup.Resolve<CompetitionTab>(CompetitionTabType.Competition), Language.DailyCompetitions_Dialog.TabName, TabButtonIcons.CompetitionEvents);
        CreateTab(IoCSetup.Resolve<CompetitionTab>(CompetitionTabType.Special), Language.DailyCompetitions_Dialog.TabInvadersAndBonus, TabButtonIcons.SpecialEvents);
    }

    /// <summary>
    /// Returns null when _tab has not been created yet, for example if an overriding InitializeTabs
    /// adds tabs before creating it.
    /// </summary>
    protected TabButton CreateTab(DynamicControl tabContent, string tabName, string spriteIcon)
    {
        if (_tab == null)
        {
            return null;
        }
        var tab = _tab.AddTab(tabContent, spriteIcon);
        tab.Text = tabName;
        return tab;
    }

    protected virtual void TopBorder()
    {

    }
}
