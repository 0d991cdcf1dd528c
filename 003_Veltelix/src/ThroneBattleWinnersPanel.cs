/*
 * Builds the throne winners panel. The caption is the kingdom's location name, and a tab control
 * holds rulers and decrees tabs, plus a gifts tab only for the emperor. It then selects the tab
 * index passed in the panel data.
 */
using Braredex.Vikings.Server.API.Dictionary;

public class ThroneBattleWinnersPanel : CaptionPanel
{
    public ThroneBattleWinnersPanel()
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        Caption = (string)Language.Locations.Name[(int)LocationType.JotunheimKingdom];
        DontCleanPanel = true;
        TabControl tab = new TabControl(null);
        AddChild(tab);
        var control = tab.AddTab(IoCSetup.Resolve<ThroneBattleWinnersInfoTab>(), TabButtonIcons.Info);
        control.Text = Language.EmperorKingdom.Rulers;
        control = tab.AddTab(IoCSetup.Resolve<ThroneDignityContent>(), TabButtonIcons.Dignities);
        control.Text = Language.EmperorKingdom.Decrees_Tab;
        if (DataHelper.IsMeEmperor)
        {
            control = tab.AddTab(IoCSetup.Resolve<ThroneEmperorPresentsTab>(), TabButtonIcons.ThroneEmperorGifts);
            control.Text = Language.EmperorKingdom.GiftsRuler_Tab;
        }
        // Tab positions are 0 for rulers, 1 for decrees and 2 for gifts, and index 2 exists only
        // when the player is emperor.
        int tabIndex = Data.Get<int>("tabIndex");
        tab.SetSelectedIndex(tabIndex, false);
    }
}
