/*
 * Displays one head-to-head pair of kingdoms from a competition: wonder icons, "Name #id" labels,
 * rounded point totals, a split bar and, when the competition has stages, a win/lose sprite per
 * kingdom for up to three stages. The constructor picks the prefab from the global competition
 * state and the pair's totals. CreateControls fills the bound properties, taking points either
 * from the current stage or from the overall totals, and passes them through UpdateValues. The
 * parent list later calls UpdateStage to show another stage's points, and the click handlers open
 * the location dialog for either kingdom.
 */
using System;
using UnityEngine;

public class KingdomsCompetitionOtherWarsBlock : DynamicControl
{
    private readonly EZData.Property<Texture2D> _privateKingdomIcon1Property = new EZData.Property<Texture2D>();
    private readonly EZData.Property<Texture2D> _privateKingdomIcon2Property = new EZData.Property<Texture2D>();
    private readonly EZData.Property<string> _privateKingdomPoints1Property = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateKingdomPoints2Property = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateKingdomName1Property = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateKingdomDescription1Property = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateKingdomName2Property = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateKingdomDescription2Property = new EZData.Property<string>();
    private readonly EZData.Property<float> _privateScrollValueFirstProperty = new EZData.Property<float>();
    private readonly EZData.Property<float> _privateScrollValueSecondProperty = new EZData.Property<float>();
    /// <summary>
    /// FirstWins starts as true until UpdateValues sets it from the points.
    /// </summary>
    private readonly EZData.Property<bool> _privateFirstWinsProperty = new EZData.Property<bool>(true);
    private readonly EZData.Property<string> _privateKingdom1Stage1Property = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateKingdom1Stage2Property = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateKingdom1Stage3Property = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateKingdom2Stage1Property = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateKingdom2Stage2Property = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateKingdom2Stage3Property = new EZData.Property<string>();
    
    private readonly CompetitionKingdomsPair _pair;
    /// <summary>
    /// Stage grid indexed [stage, side]: rows are stages 1 to 3, column 0 is kingdom 1 and column 1
    /// is kingdom 2. It holds the same property objects, so writing a cell updates the matching
    /// bound stage property.
    /// </summary>
    private readonly EZData.Property<string>[,] _stages;
    
    /// <summary>
    /// The base constructor runs before the body, so the prefab is chosen from the static HasStages
    /// and the pair's totals. With stages it is the staged prefab; otherwise it is Type1 when
    /// KingdomPoints1 &gt;= KingdomPoints2 (500 vs 500 gives Type1) and Type2 when kingdom 2 leads.
    /// HasStages is static because instance members cannot be used in a base-constructor argument.
    /// </summary>
    public KingdomsCompetitionOtherWarsBlock(CompetitionKingdomsPair pair) 
        : base(HasStages ? 
            "Competitions/Kingdom/KingdomsCompetitionOtherWarsBlock" : 
            (pair.KingdomPoints1 >= pair.KingdomPoints2 ? 
                "Competitions/Kingdom/KingdomsCompetitionOtherWarsBlockType1" : 
                "Competitions/Kingdom/KingdomsCompetitionOtherWarsBlockType2"))
    {
        _pair = pair;
        // Rows follow stage order so CreateControls can index the grid by position in StageInfo.
        _stages = new EZData.Property<string>[,]
        {
            {_privateKingdom1Stage1Property, _privateKingdom2Stage1Property}, 
            {_privateKingdom1Stage2Property, _privateKingdom2Stage2Property}, 
            {_privateKingdom1Stage3Property, _privateKingdom2Stage3Property}
        };
    }

    /// <summary>
    /// All property pairs below follow this shape: the Property getter hands out the EZData object,
    /// and the plain property reads or writes its value through it.
    /// </summary>
    public EZData.Property<Texture2D> KingdomIcon1Property
    {
        get
        {
            return this._privateKingdomIcon1Property;
        }
    }

    public Texture2D KingdomIcon1
    {
        get
        {
            return this.KingdomIcon1Property.GetValue();
        }
        set
        {
            this.KingdomIcon1Property.SetValue(value);
        }
    }

    public EZData.Property<Texture2D> KingdomIcon2Property
    {
        get
        {
            return this._privateKingdomIcon2Property;
        }
    }

    public Texture2D KingdomIcon2
    {
        get
        {
            return this.KingdomIcon2Property.GetValue();
        }
        set
        {
            this.KingdomIcon2Property.SetValue(value);
        }
    }

    public EZData.Property<string> KingdomPoints1Property
    {
        get
        {
            return this._privateKingdomPoints1Property;
        }
    }

    public string KingdomPoints1
    {
        get
        {
            return this.KingdomPoints1Property.GetValue();
        }
        set
        {
            this.KingdomPoints1Property.SetValue(value);
        }
    }

    public EZData.Property<string> KingdomPoints2Property
    {
        get
        {
            return this._privateKingdomPoints2Property;
        }
    }

    public string KingdomPoints2
    {
        get
        {
            return this.KingdomPoints2Property.GetValue();
        }
        set
        {
            this.KingdomPoints2Property.SetValue(value);
        }
    }

    public EZData.Property<string> KingdomName1Property
    {
        get
        {
            return this._privateKingdomName1Property;
        }
    }

    public string KingdomName1
    {
        get
        {
            return this.KingdomName1Property.GetValue();
        }
        set
        {
            this.KingdomName1Property.SetValue(value);
        }
    }

    public EZData.Property<string> KingdomDescription1Property
    {
        get
        {
            return this._privateKingdomDescription1Property;
        }
    }

    public string KingdomDescription1
    {
        get
        {
            return this.KingdomDescription1Property.GetValue();
        }
        set
        {
            this.KingdomDescription1Property.SetValue(value);
        }
    }

    public EZData.Property<string> KingdomName2Property
    {
        get
        {
            return this._privateKingdomName2Property;
        }
    }

    public string KingdomName2
    {
        get
        {
            return this.KingdomName2Property.GetValue();
        }
        set
        {
            this.KingdomName2Property.SetValue(value);
        }
    }

    public EZData.Property<string> KingdomDescription2Property
    {
        get
        {
            return this._privateKingdomDescription2Property;
        }
    }

    public string KingdomDescription2
    {
        get
        {
            return this.KingdomDescription2Property.GetValue();
        }
        set
        {
            this.KingdomDescription2Property.SetValue(value);
        }
    }

    public EZData.Property<float> ScrollValueFirstProperty
    {
        get
        {
            return this._privateScrollValueFirstProperty;
        }
    }

    /// <summary>
    /// Kingdom 1's share of the bar, from 0 to 1, written only by UpdateValues.
    /// </summary>
    public float ScrollValueFirst
    {
        get
        {
            return this.ScrollValueFirstProperty.GetValue();
        }
        set
        {
            this.ScrollValueFirstProperty.SetValue(value);
        }
    }

    public EZData.Property<float> ScrollValueSecondProperty
    {
        get
        {
            return this._privateScrollValueSecondProperty;
        }
    }

    /// <summary>
    /// UpdateValues sets this to 1.0 on every call.
    /// </summary>
    public float ScrollValueSecond
    {
        get
        {
            return this.ScrollValueSecondProperty.GetValue();
        }
        set
        {
            this.ScrollValueSecondProperty.SetValue(value);
        }
    }

    public EZData.Property<bool> FirstWinsProperty
    {
        get
        {
            return this._privateFirstWinsProperty;
        }
    }

    /// <summary>
    /// True only when kingdom 1 has strictly more points; a tie leaves it false.
    /// </summary>
    public bool FirstWins
    {
        get
        {
            return this.FirstWinsProperty.GetValue();
        }
        set
        {
            this.FirstWinsProperty.SetValue(value);
        }
    }

    public EZData.Property<string> Kingdom1Stage1Property
    {
        get
        {
            return this._privateKingdom1Stage1Property;
        }
    }

    /// <summary>
    /// The six KingdomNStageM strings hold sprite names from GetStageSprite and are written through
    /// _stages in CreateControls.
    /// </summary>
    public string Kingdom1Stage1
    {
        get
        {
            return this.Kingdom1Stage1Property.GetValue();
        }
        set
        {
            this.Kingdom1Stage1Property.SetValue(value);
        }
    }

    public EZData.Property<string> Kingdom1Stage2Property
    {
        get
        {
            return this._privateKingdom1Stage2Property;
        }
    }

    public string Kingdom1Stage2
    {
        get
        {
            return this.Kingdom1Stage2Property.GetValue();
        }
        set
        {
            this.Kingdom1Stage2Property.SetValue(value);
        }
    }

    public EZData.Property<string> Kingdom1Stage3Property
    {
        get
        {
            return this._privateKingdom1Stage3Property;
        }
    }

    public string Kingdom1Stage3
    {
        get
        {
            return this.Kingdom1Stage3Property.GetValue();
        }
        set
        {
            this.Kingdom1Stage3Property.SetValue(value);
        }
    }

    public EZData.Property<string> Kingdom2Stage1Property
    {
        get
        {
            return this._privateKingdom2Stage1Property;
        }
    }

    public string Kingdom2Stage1
    {
        get
        {
            return this.Kingdom2Stage1Property.GetValue();
        }
        set
        {
            this.Kingdom2Stage1Property.SetValue(value);
        }
    }

    public EZData.Property<string> Kingdom2Stage2Property
    {
        get
        {
            return this._privateKingdom2Stage2Property;
        }
    }

    public string Kingdom2Stage2
    {
        get
        {
            return this.Kingdom2Stage2Property.GetValue();
        }
        set
        {
            this.Kingdom2Stage2Property.SetValue(value);
        }
    }

    public EZData.Property<string> Kingdom2Stage3Property
    {
        get
        {
            return this._privateKingdom2Stage3Property;
        }
    }

    public string Kingdom2Stage3
    {
        get
        {
            return this.Kingdom2Stage3Property.GetValue();
        }
        set
        {
            this.Kingdom2Stage3Property.SetValue(value);
        }
    }
    
    /// <summary>
    /// Opens the location dialog for kingdom 1 of the pair; a null pair is ignored.
    /// </summary>
    public void KingdomClick1()
    {
        if (_pair == null)
        {
            return;
        }
        var kingdom = CoreBase.Game.KingdomManager.KingdomsById[_pair.KingdomId1];
        PanelManager.ShowKingdomLocationDialog(kingdom);
    }

    public void KingdomClick2()
    {
        if (_pair == null)
        {
            return;
        }
        var kingdom = CoreBase.Game.KingdomManager.KingdomsById[_pair.KingdomId2];
        PanelManager.ShowKingdomLocationDialog(kingdom);
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        
        // Icons and names look both kingdoms up in KingdomsById without a presence check, so this
        // assumes both ids of the pair are present there when the control is built.
        SetImage(KingdomIcon1Property, DataHelper.GetWonderById(CoreBase.Game.KingdomManager.KingdomsById[_pair.KingdomId1].WonderType).WonderMapIcon, false);
        SetImage(KingdomIcon2Property, DataHelper.GetWonderById(CoreBase.Game.KingdomManager.KingdomsById[_pair.KingdomId2].WonderType).WonderMapIcon, false);

        // Labels read "Name #id"; for example, a kingdom named North with id 12 shows "North #12".
        KingdomName1 = string.Format("{0} #{1}", CoreBase.Game.KingdomManager.KingdomsById[_pair.KingdomId1].Name, _pair.KingdomId1);
        KingdomName2 = string.Format("{0} #{1}", CoreBase.Game.KingdomManager.KingdomsById[_pair.KingdomId2].Name, _pair.KingdomId2);

        double kingdom1Points, kingdom2Points;
        var competitionData = CompetitionData;
        // With stages, points come from the current stage's per-kingdom tallies and the stage
        // sprites are filled. Otherwise the pair's overall totals are used and the sprites keep
        // their defaults.
        if (competitionData != null && competitionData.HasStages)
        {
            var stageId = competitionData.CurrentStageId;
            kingdom1Points = _pair.Kingdom1StagePoints.GetPoints(stageId);
            kingdom2Points = _pair.Kingdom2StagePoints.GetPoints(stageId);
            // The loop stops at the shorter of StageInfo.Count and the three grid rows, so stages
            // past the third are not shown and missing stages leave their cells unset.
            for (int i = 0; i < competitionData.StageInfo.Count && i < _stages.GetLength(0); i++)
            {
                var stageInfo = competitionData.StageInfo[i];
                for (int k = 0; k < _stages.GetLength(1); k++)
                {
                    // The last argument is true for column 0, asking for kingdom 1's state, and
                    // false for column 1.
                    var state = CoreBase.Game.CompetitionsManager.GetCompetitionStageState(competitionData, stageInfo,
                        _pair, k == 0);
                    _stages[i, k].SetValue(GetStageSprite(state));
                }
            }
        }
        else
        {
            kingdom1Points = _pair.KingdomPoints1;
            kingdom2Points = _pair.KingdomPoints2;
        }
        UpdateValues(kingdom1Points, kingdom2Points);
    }

    /// <summary>
    /// The parent's UpdateStage event calls this method. stageIndex is a position in StageInfo and
    /// is converted to its StageId. Only the points, the bar and FirstWins are refreshed; the stage
    /// sprites stay as CreateControls set them. The method reads the static CompetitionData again,
    /// so that data must still be found under the rating's TimerId.
    /// </summary>
    public void UpdateStage(int stageIndex, CompetitionStageState state)
    {
        var stageId = CompetitionData.StageInfo[stageIndex].StageId;
        var kingdom1Points = _pair.Kingdom1StagePoints.GetPoints(stageId);
        var kingdom2Points = _pair.Kingdom2StagePoints.GetPoints(stageId);
        UpdateValues(kingdom1Points, kingdom2Points);
    }

    /// <summary>
    /// Negative points are raised to 0 before anything is shown. The bar value is kingdom 1's share
    /// rounded to two decimals: 300 and 100 give 0.75, 1 and 2 give 0.33, and two zeros give the
    /// midpoint 0.5 instead of a division by zero.
    /// </summary>
    private void UpdateValues(double kingdom1Points, double kingdom2Points)
    {
        kingdom1Points = Math.Max(kingdom1Points, 0);
        kingdom2Points = Math.Max(kingdom2Points, 0);

        // Points are rounded to whole numbers before formatting with "," as the separator.
        // Math.Round turns 12345.6 into 12346 and rounds an exact half to even, so 2.5 becomes 2.
        KingdomPoints1 = Helper.FormatNumberWithSeparator(Math.Round(kingdom1Points), ",", false);
        KingdomPoints2 = Helper.FormatNumberWithSeparator(Math.Round(kingdom2Points), ",", false);

        var sum = kingdom1Points + kingdom2Points;
        ScrollValueSecond = 1.0f;
        if (sum > 0)
        {
            var value = Math.Round(kingdom1Points / sum, 2);
            ScrollValueFirst = (float)value;
        }
        else
        {
            ScrollValueFirst = 0.5f;
        }

        FirstWins = kingdom1Points > kingdom2Points;
    }

    /// <summary>
    /// Maps a stage state to a sprite name: Win gives "online", Lose gives "offline" and any other
    /// state gives "grey". The method is virtual, so a subclass can supply other names.
    /// </summary>
    protected virtual string GetStageSprite(CompetitionStageState state)
    {
        switch (state)
        {
            case CompetitionStageState.Win:
                return "online";
            case CompetitionStageState.Lose:
                return "offline";
            default:
                return "grey";
        }
    }

    /// <summary>
    /// Looks the active competition up again on every access, keyed by CompetitionRating.TimerId.
    /// TryGetValue leaves data null when the key is absent, so callers get null instead of an
    /// exception.
    /// </summary>
    private static CompetitionData CompetitionData
    {
        get
        {
            CompetitionData data;
            CoreBase.Game.User.Competitions.TryGetValue(CoreBase.Game.User.CompetitionRating.TimerId, out data);
            return data;
        }
    }

    /// <summary>
    /// False both when no competition is found and when the competition has no stages.
    /// </summary>
    private static bool HasStages
    {
        get
        {
            var data = CompetitionData;
            return data != null && data.HasStages;
        }
    }
}
