/// <summary>
/// Shows a fixed, scrollable table of watchtower upgrade bonuses inside a captioned panel.
/// CreateControls builds the parts in a set order: the background from the subclass, top spacing,
/// the scroll, a header, spacing, the bonus rows, then spacing after the rows and at the foot of
/// the background. Subclasses supply the background and most spacing through abstract hooks and may
/// replace the two virtual ones. Rows go in through AddChildToScroll, so anything that adds to the
/// scroll must run after _scroll is created.
/// </summary>
public abstract class SentinelBuildingInfoPanel : CaptionPanel
{
    /// <summary>
    /// Kept so BackgroundBottomSpacing can add to the background after the scroll and rows are in
    /// place.
    /// </summary>
    private BackgroundControl _background;
    /// <summary>
    /// Set in CreateControls; AddChildToScroll dereferences it, so calling that method earlier
    /// fails with a null reference.
    /// </summary>
    private Scroll _scroll;

    protected SentinelBuildingInfoPanel() : base()
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        Caption = Language.WatchTower_Dialog.UpgradeBonus_WinName;

        // The subclass creates the background and this class attaches it; hooks that take the
        // background run only after that.
        _background = CreateBackground();
        AddChild(_background);

        BackgroundTopSpacing(_background);

        // Created before ScrollTopSpacing and the later hooks because those may call
        // AddChildToScroll.
        _scroll = _background.AddChild<Scroll>();

        ScrollTopSpacing();

        AddChildToScroll(new DynamicControl(@"SentinelBuildingInfo/SentinelInfoHeader"));

        BeforeItemsSpacing();

        AddItems();

        AfterItemsSpacing();

        BackgroundBottomSpacing();
    }

    /// <summary>
    /// Adds 21 rows. Each row pairs the localized bonus and level text at the same index, 1 to 21,
    /// with two integers. The first ten rows use consecutive pairs from 1–2 up to 19–20, and the
    /// last eleven repeat a single value from 21 up to 31. Index 0 of the localized lists is not
    /// used.
    /// </summary>
    private void AddItems()
    {
        AddChildToScroll(new SentinelBuildingInfoTile((string)Language.WatchTower_Dialog.UpgradeBonus_BonusList[1], (string)Language.WatchTower_Dialog.UpgradeBonus_LevelList[1], 1, 2));
        AddChildToScroll(new SentinelBuildingInfoTile((string)Language.WatchTower_Dialog.UpgradeBonus_BonusList[2], (string)Language.WatchTower_Dialog.UpgradeBonus_LevelList[2], 3, 4));
        AddChildToScroll(new SentinelBuildingInfoTile((string)Language.WatchTower_Dialog.UpgradeBonus_BonusList[3], (string)Language.WatchTower_Dialog.UpgradeBonus_LevelList[3], 5, 6));
        AddChildToScroll(new SentinelBuildingInfoTile((string)Language.WatchTower_Dialog.UpgradeBonus_BonusList[4], (string)Language.WatchTower_Dialog.UpgradeBonus_LevelList[4], 7, 8));
        AddChildToScroll(new SentinelBuildingInfoTile((string)Language.WatchTower_Dialog.UpgradeBonus_BonusList[5], (string)Language.WatchTower_Dialog.UpgradeBonus_LevelList[5], 9, 10));
        AddChildToScroll(new SentinelBuildingInfoTile((string)Language.WatchTower_Dialog.UpgradeBonus_BonusList[6], (string)Language.WatchTower_Dialog.UpgradeBonus_LevelList[6], 11, 12));
        AddChildToScroll(new SentinelBuildingInfoTile((string)Language.WatchTower_Dialog.UpgradeBonus_BonusList[7], (string)Language.WatchTower_Dialog.UpgradeBonus_LevelList[7], 13, 14));
        AddChildToScroll(new SentinelBuildingInfoTile((string)Language.WatchTower_Dialog.UpgradeBonus_BonusList[8], (string)Language.WatchTower_Dialog.UpgradeBonus_LevelList[8], 15, 16));
        AddChildToScroll(new SentinelBuildingInfoTile((string)Language.WatchTower_Dialog.UpgradeBonus_BonusList[9], (string)Language.WatchTower_Dialog.UpgradeBonus_LevelList[9], 17, 18));
        AddChildToScroll(new SentinelBuildingInfoTile((string)Language.WatchTower_Dialog.UpgradeBonus_BonusList[10], (string)Language.WatchTower_Dialog.UpgradeBonus_LevelList[10], 19, 20));
        AddChildToScroll(new SentinelBuildingInfoTile((string)Language.WatchTower_Dialog.UpgradeBonus_BonusList[11], (string)Language.WatchTower_Dialog.UpgradeBonus_LevelList[11], 21, 21));
        AddChildToScroll(new SentinelBuildingInfoTile((string)Language.WatchTower_Dialog.UpgradeBonus_BonusList[12], (string)Language.WatchTower_Dialog.UpgradeBonus_LevelList[12], 22, 22));
        AddChildToScroll(new SentinelBuildingInfoTile((string)Language.WatchTower_Dialog.UpgradeBonus_BonusList[13], (string)Language.WatchTower_Dialog.UpgradeBonus_LevelList[13], 23, 23));
        AddChildToScroll(new SentinelBuildingInfoTile((string)Language.WatchTower_Dialog.UpgradeBonus_BonusList[14], (string)Language.WatchTower_Dialog.UpgradeBonus_LevelList[14], 24, 24));
        AddChildToScroll(new SentinelBuildingInfoTile((string)Language.WatchTower_Dialog.UpgradeBonus_BonusList[15], (string)Language.WatchTower_Dialog.UpgradeBonus_LevelList[15], 25, 25));
        AddChildToScroll(new SentinelBuildingInfoTile((string)Language.WatchTower_Dialog.UpgradeBonus_BonusList[16], (string)Language.WatchTower_Dialog.UpgradeBonus_LevelList[16], 26, 26));
        AddChildToScroll(new SentinelBuildingInfoTile((string)Language.WatchTower_Dialog.UpgradeBonus_BonusList[17], (string)Language.WatchTower_Dialog.UpgradeBonus_LevelList[17], 27, 27));
        AddChildToScroll(new SentinelBuildingInfoTile((string)Language.WatchTower_Dialog.UpgradeBonus_BonusList[18], (string)Language.WatchTower_Dialog.UpgradeBonus_LevelList[18], 28, 28));
        AddChildToScroll(new SentinelBuildingInfoTile((string)Language.WatchTower_Dialog.UpgradeBonus_BonusList[19], (string)Language.WatchTower_Dialog.UpgradeBonus_LevelList[19], 29, 29));
        AddChildToScroll(new SentinelBuildingInfoTile((string)Language.WatchTower_Dialog.UpgradeBonus_BonusList[20], (string)Language.WatchTower_Dialog.UpgradeBonus_LevelList[20], 30, 30));
        AddChildToScroll(new SentinelBuildingInfoTile((string)Language.WatchTower_Dialog.UpgradeBonus_BonusList[21], (string)Language.WatchTower_Dialog.UpgradeBonus_LevelList[21], 31, 31));
    }

    protected abstract BackgroundControl CreateBackground();

    protected abstract void BackgroundTopSpacing(DynamicControl control);

    /// <summary>
    /// Called right after the scroll exists and before the header is added.
    /// </summary>
    protected abstract void ScrollTopSpacing();

    /// <summary>
    /// Called between the header and the bonus rows.
    /// </summary>
    protected abstract void BeforeItemsSpacing();

    /// <summary>
    /// Default one-unit spacer after the rows; subclasses may override it.
    /// </summary>
    protected virtual void AfterItemsSpacing()
    {
        AddChildToScroll(new VBorderSpacingControl(1));
    }

    /// <summary>
    /// Default spacer of 15 at the foot of the background, below the scroll.
    /// </summary>
    protected virtual void BackgroundBottomSpacing()
    {
        _background.AddChild(new VBorderSpacingControl(15));
    }

    /// <summary>
    /// Shared entry point for every scroll child, used by the rows and open to subclasses;
    /// beforePosition is passed through to Scroll.AddChild, as -1 when not given.
    /// </summary>
    protected void AddChildToScroll(DynamicControl control, int beforePosition = -1)
    {
        _scroll.AddChild(control, beforePosition);
    }
}
