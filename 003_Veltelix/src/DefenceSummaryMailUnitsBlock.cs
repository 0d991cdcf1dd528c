/*
 * Builds one party's unit section of a battle report. Units are sorted by Id, empty entries are
 * skipped, and the rest are placed as tiles in horizontal rows of _lineCount, stacked vertically.
 * Lost and total counts are summed on the way. UpdateTexts turns them into a summary text, a loss
 * ratio bar and the victory flag. PreferableSize is computed from the number of rows the first
 * time it is read and is cached after that.
 */
using System.Collections.Generic;
using System.Linq;
using Data;
using EZData;
using UnityEngine;

public class DefenceSummaryMailUnitsBlock : DynamicControl
{
	/// <summary>
	/// Input for one block: the section title, the units, the battle outcome, and the visibility
	/// and ownership flags that are passed on to each tile.
	/// </summary>
	public struct UnitsData
    {
        public string Title;
        public IEnumerable<BattleUnitData> Units;
        public bool Won;
        public bool AllVisible;
        public bool IsMyUnit;
    }

    private readonly UnitsData _data;
    private readonly int _lineCount;
    private long _lost;
    /// <summary>
    /// Cache for PreferableSize. Once it is set, it is not recomputed, even if more rows are added
    /// later.
    /// </summary>
    private Point _preferableSize;
    
    private readonly Property<string> _privateActionTextProperty = new Property<string>();

    
    private readonly Property<string> _privateLostTextProperty = new Property<string>();

    
    private readonly Property<float> _privateScrollValueProperty = new Property<float>();

    
    private readonly Property<bool> _privateProgressIsVisibleProperty = new Property<bool>();

    
    /// <summary>
    /// Starts as true until UpdateTexts copies the outcome from the data.
    /// </summary>
    private readonly Property<bool> _privateVictoryProperty = new Property<bool>(true);

    public DefenceSummaryMailUnitsBlock(UnitsData data, int lineCount = 3) : base("Mail/Report/Block/UserUnitsBattle")
    {
        _data = data;
        _lineCount = lineCount;
    }
    
    public Property<string> ActionTextProperty
    {
        get
        {
            return _privateActionTextProperty;
        }
    }
    
    public string ActionText
    {
        get
        {
            return ActionTextProperty.GetValue();
        }
        set
        {
            ActionTextProperty.SetValue(value);
        }
    }
    
    public Property<string> LostTextProperty
    {
        get
        {
            return _privateLostTextProperty;
        }
    }

    public string LostText
    {
        get
        {
            return LostTextProperty.GetValue();
        }
        set
        {
            LostTextProperty.SetValue(value);
        }
    }
    
    public Property<float> ScrollValueProperty
    {
        get
        {
            return _privateScrollValueProperty;
        }
    }

    public float ScrollValue
    {
        get
        {
            return ScrollValueProperty.GetValue();
        }
        set
        {
            ScrollValueProperty.SetValue(value);
        }
    }
    
    public Property<bool> ProgressIsVisibleProperty
    {
        get
        {
            return _privateProgressIsVisibleProperty;
        }
    }

    public bool ProgressIsVisible
    {
        get
        {
            return ProgressIsVisibleProperty.GetValue();
        }
        set
        {
            ProgressIsVisibleProperty.SetValue(value);
        }
    }
    
    public Property<bool> VictoryProperty
    {
        get
        {
            return _privateVictoryProperty;
        }
    }

    public bool Victory
    {
        get
        {
            return VictoryProperty.GetValue();
        }
        set
        {
            VictoryProperty.SetValue(value);
        }
    }

    public override Transform ContentTransform
    {
        get
        {
            // Child controls are placed under the prefab's "childs" transform.
            return Find("childs");
        }
    }

    public override Point PreferableSize
    {
        get
        {
            if (_preferableSize != null) return _preferableSize;
            // _childs holds the rows, not the tiles. With 2 rows this gives 368 x (2 × 166 + 145)
            // = 368 x 477.
            return _preferableSize = new Point(GetBaseWidth(), _childs.Count * GetItemHeight() + GetAdditionalHeight());
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        ActionText = _data.Title;
        // Vertical layout stacks the horizontal rows.
        _layoutType = LayoutType.Vertical;

        long total = 0;
        long lost = 0;
        var count = AddUnits(out total, out lost);

        UpdateTexts(count, lost, total);
    }

    /// <summary>
    /// The first row is created before the loop, so at least one row always exists, even with no
    /// units. Units with both Total and Lost at 0 are skipped and not counted. A new row starts
    /// when the current one holds _lineCount tiles. With _lineCount 3 and 5 units the rows hold 3
    /// and 2. The return value is the number of tiles placed.
    /// </summary>
    private int AddUnits(out long total, out long lost)
    {
        total = 0;
        lost = 0;
        var unitsCount = 0;
        var itemsCount = 0;

        var line = CreateLine();

        var units = _data.Units.OrderBy(u => u.Id);
        foreach (var i in units)
        {
            if (i.Total == 0 && i.Lost == 0)
            {
                continue;
            }

            total += i.Total;
            lost += i.Lost;

            if (itemsCount >= _lineCount)
            {
                line = CreateLine();
                itemsCount = 0;
            }

            line.AddChild(CreateUnitItem(i));

            itemsCount++;
            unitsCount++;
        }

        AddEmptyUnits(unitsCount);

        return unitsCount;
    }

    /// <summary>
    /// Computes how many slots are missing in the last row. With 7 units and 3 per row, 7 % 3 = 1,
    /// so 2 placeholder items are created. A full last row needs none.
    /// </summary>
    protected virtual void AddEmptyUnits(int unitsCount)
    {
        if(unitsCount % _lineCount == 0)
            return;

        var count = _lineCount - unitsCount % _lineCount;
        
        for (var i = 0; i < count; i++)
        {
            CreateUnitItem(null);
        }
    }

    /// <summary>
    /// When everything is visible, the text shows lost and total, and the ratio is set only for a
    /// positive total. Otherwise the property is left unchanged. When not everything is visible,
    /// the total shows as "?" and the bar is 0. The progress bar shows only when at least one unit
    /// was placed.
    /// </summary>
    protected virtual void UpdateTexts(long unitsCount, long lost, long total)
    {
        if (_data.AllVisible)
        {
            LostText = string.Format(GetLostTextFormat(), Helper.FormatNumberWithSeparator(lost), Helper.FormatNumberWithSeparator(total));

            if (total > 0)
            {
                ScrollValue = (float)lost/total;
            }
        }
        else
        {
            LostText = string.Format(GetLostTextFormat(), Helper.FormatNumberWithSeparator(lost), "?");
            ScrollValue = 0;
        }

        ProgressIsVisible = unitsCount > 0;
        Victory = _data.Won;
    }

    protected virtual string GetLostTextFormat()
    {
        // Argument {0} is the lost count in red and {1} is the total in green.
        return "[FF0000]{0}/[-][81c422]{1}[-]";
    }

    protected virtual void SetNoLostText()
    {
        LostText = Language.ReportsMoreDetailed_Dialogs.NoLosses;
    }

    protected virtual int GetBaseWidth()
    {
        return 368;
    }

    protected virtual int GetItemHeight()
    {
        return DefenceSummaryMailUnitBlock.HEIGHT;
    }

    protected virtual int GetAdditionalHeight()
    {
        return 145;
    }

    protected HorizontalLayout CreateLine()
    {
        var line = new HorizontalLayout(HorizontalAnchor.Center, "LayoutControl");
        AddChild(line);

        return line;
    }

    protected virtual DynamicControl CreateUnitItem(BattleUnitData unit)
    {
        // The tile is resolved through the IoC container rather than constructed directly. A null
        // unit gives the empty placeholder tile.
        return IoCSetup.Resolve<DefenceSummaryMailUnitBlock>(unit, _data.AllVisible, _data.IsMyUnit);
    }
}
