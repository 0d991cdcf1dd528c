/*
 * Builds the header block that compares battle bonuses in a report. A prefab is picked by battle
 * kind, and the "Yours"/"Opponent" column labels and icons are chosen by which sides' values are
 * visible. All values sit in bindable properties for the view. When controls are created, the
 * block gets a flexible width and the bonuses action text.
 */
using Braredex.Vikings.Server.API;
using UnityEngine;

public class ReportMailUserBonusesBlock : ReportMailBattleBlock
{
    #region Properties

  private readonly EZData.Property<string> _privateLeftHeadProperty = new EZData.Property<string>();
  private readonly EZData.Property<string> _privateRightHeadProperty = new EZData.Property<string>();
  private readonly EZData.Property<bool> _privateVictoryProperty = new EZData.Property<bool>();
  private readonly EZData.Property<bool> _privateLeftIconVisibleProperty = new EZData.Property<bool>();
  private readonly EZData.Property<bool> _privateRightIconVisibleProperty = new EZData.Property<bool>();
  private readonly EZData.Property<string> _privateRightIconSpriteProperty = new EZData.Property<string>();
#endregion

    #region Constructor

    /// <summary>
    /// Builds the block from a named prefab without setting the heads or icons, so those properties
    /// keep their defaults.
    /// </summary>
    public ReportMailUserBonusesBlock(string prefabName) : base(prefabName, false)
    {   
    }

    /// <summary>
    /// The second head is the left column and the first is the right one, so a single visible value
    /// always goes to the right.
    /// </summary>
    public ReportMailUserBonusesBlock(bool selfValueVisible, bool enemyValueVisible, bool isSpy, bool isMonster = false,bool isAssault = false)
        : base(SelectPrefab(isSpy, isMonster), false)
    {
        //sets bonus to left or right blocks.
        //the second is left
        LeftHead = selfValueVisible && enemyValueVisible ? Language.ReportsStatisticsDialog.Yours : string.Empty;
        //the first is right
        RightHead = enemyValueVisible ? Language.ReportsStatisticsDialog.Opponent : selfValueVisible ? Language.ReportsStatisticsDialog.Yours : string.Empty;
        
        // Worked cases: self only gives left "" and right "Yours" with only the right icon shown;
        // enemy only gives right "Opponent"; both give left "Yours" and right "Opponent" with both
        // icons; neither leaves both heads empty and both icons hidden.
        LeftIconVisible = selfValueVisible && enemyValueVisible;
        RightIconVisible = selfValueVisible || enemyValueVisible;
        // The opponent sprite is used only when both columns are shown; a single enemy column
        // still gets the plain sprite.
        RightIconSprite = LeftIconVisible ? "bonus_battle_reports_opponent" : "bonus_battle_reports";
    }

    #endregion

    #region Controls

    public EZData.Property<string> LeftHeadProperty
    {
        get { return _privateLeftHeadProperty; }
    }

    public string LeftHead
    {
        get { return LeftHeadProperty.GetValue(); }
        set { LeftHeadProperty.SetValue(value); }
    }

    public EZData.Property<string> RightHeadProperty
    {
        get { return _privateRightHeadProperty; }
    }

    public string RightHead
    {
        get { return RightHeadProperty.GetValue(); }
        set { RightHeadProperty.SetValue(value); }
    }

    public EZData.Property<bool> VictoryProperty
    {
        get { return _privateVictoryProperty; }
    }

    public bool Victory
    {
        get { return VictoryProperty.GetValue(); }
        set { VictoryProperty.SetValue(value); }
    }
    
    public EZData.Property<bool> LeftIconVisibleProperty
    {
        get { return _privateLeftIconVisibleProperty; }
    }

    public bool LeftIconVisible
    {
        get { return LeftIconVisibleProperty.GetValue(); }
        set { LeftIconVisibleProperty.SetValue(value); }
    }
        
    public EZData.Property<bool> RightIconVisibleProperty
    {
        get { return _privateRightIconVisibleProperty; }
    }

    public bool RightIconVisible
    {
        get { return RightIconVisibleProperty.GetValue(); }
        set { RightIconVisibleProperty.SetValue(value); }
    }

    public EZData.Property<string> RightIconSpriteProperty
    {
        get { return _privateRightIconSpriteProperty; }
    }

    public string RightIconSprite
    {
        get { return RightIconSpriteProperty.GetValue(); }
        set { RightIconSpriteProperty.SetValue(value); }
    }

    /// <summary>
    /// Children of this block are placed under its "content" child instead of its root.
    /// </summary>
    public override Transform ContentTransform
    {
        get { return Find("content"); }
    }

    #endregion

    #region Helpers

    /// <summary>
    /// The monster flag takes precedence, so a monster spy report still uses "UserBonusesMonster".
    /// </summary>
    private static string SelectPrefab(bool isSpy, bool isMonster)
    {
        return isMonster ? "UserBonusesMonster" : 
            (isSpy ? "UserBonusesSpy" : "UserBonuses");
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        IsFlexibleWidth = true;
        ActionText = Language.ReportsMoreDetailed_Dialogs.Bonuses;
    }

    #endregion
}
