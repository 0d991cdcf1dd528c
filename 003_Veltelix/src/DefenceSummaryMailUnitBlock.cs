/*
 * Shows one unit's losses in a battle report tile, or an empty placeholder tile when the unit is
 * null. CreateControls fills the icon, tier, a coloured "lost/total" text and a fill ratio. When
 * not everything is visible and some units survived, the total is hidden as "?". PressStart and
 * PressEnd toggle the click highlight, and Click opens the unit details window.
 */
using Data;
using EZData;
using UnityEngine;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using MailPanel = MailPanelBase;

public class DefenceSummaryMailUnitBlock : DynamicControl
{
    /// <summary>
    /// Row height that DefenceSummaryMailUnitsBlock.GetItemHeight uses to size its layout, so the
    /// prefab and that sizing must change together.
    /// </summary>
    public const int HEIGHT = 166;
    protected readonly BattleUnitData _unit;
    protected readonly bool _allVisible;
    protected readonly bool _isMyUnit;
    
    private readonly Property<float> _privateScrollValueProperty = new Property<float>();

    
    private readonly Property<Texture2D> _privateImageProperty = new Property<Texture2D>();

    
    private readonly Property<string> _privateValueProperty = new Property<string>();

    
    private readonly Property<bool> _privateExtendedViewProperty = new Property<bool>();

    
    private readonly Property<bool> _privateClickEffectEnableProperty = new Property<bool>();

    
    private readonly Property<bool> _privateUnknownTypeProperty = new Property<bool>();

    
    private readonly Property<string> _privateTierIconProperty = new Property<string>();
    
    /// <summary>
    /// A null unit selects the empty prefab. CreateControls then stops after the base setup, so
    /// none of the bound properties are filled.
    /// </summary>
    public DefenceSummaryMailUnitBlock(BattleUnitData unit, bool allVisible, bool isMyUnit = false) : base("Mail/Report/Block/" + (unit != null ? "UserUnitsItem" : "UserUnitsItemEmpty"))
    {
        _unit = unit;
        _allVisible = allVisible;
        _isMyUnit = isMyUnit;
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

    public Property<Texture2D> ImageProperty
    {
        get
        {
            return _privateImageProperty;
        }
    }

    public Texture2D Image
    {
        get
        {
            return ImageProperty.GetValue();
        }
        set
        {
            ImageProperty.SetValue(value);
        }
    }

    
    public Property<string> ValueProperty
    {
        get
        {
            return _privateValueProperty;
        }
    }

    public string Value
    {
        get
        {
            return ValueProperty.GetValue();
        }
        set
        {
            ValueProperty.SetValue(value);
        }
    }
    
    public Property<bool> ExtendedViewProperty
    {
        get
        {
            return _privateExtendedViewProperty;
        }
    }

    public bool ExtendedView
    {
        get
        {
            return ExtendedViewProperty.GetValue();
        }
        set
        {
            ExtendedViewProperty.SetValue(value);
        }
    }

    public Property<bool> ClickEffectEnableProperty
    {
        get
        {
            return _privateClickEffectEnableProperty;
        }
    }

    public bool ClickEffectEnable
    {
        get
        {
            return ClickEffectEnableProperty.GetValue();
        }
        set
        {
            ClickEffectEnableProperty.SetValue(value);
        }
    }
    
    public Property<bool> UnknownTypeProperty
    {
        get
        {
            return _privateUnknownTypeProperty;
        }
    }

    public bool UnknownType
    {
        get
        {
            return UnknownTypeProperty.GetValue();
        }
        set
        {
            UnknownTypeProperty.SetValue(value);
        }
    }
    
    public Property<string> TierIconProperty
    {
        get
        {
            return _privateTierIconProperty;
        }
    }

    public string TierIcon
    {
        get
        {
            return TierIconProperty.GetValue();
        }
        set
        {
            TierIconProperty.SetValue(value);
        }
    }

    /// <summary>
    /// The last argument is the survivor count. For example, Total 120 and Lost 30 pass 90.
    /// </summary>
    public virtual void Click()
    {
        PanelManager.OpenUnitDetails(CoreBase.Game.User.CurrentCityId, _unit.Id, _isMyUnit, true, false, false, _unit.Total - _unit.Lost);
    }
    
    public void PressStart()
    {
        ClickEffectEnable = true;
    }

    public void PressEnd()
    {
        ClickEffectEnable = false;
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        // Placeholder tiles have no data to bind, so they stop here.
        if (_unit == null) return;

        SimpleBattleMail();

        SetUnitIcon();
        // The tier tag is set only when the unit descriptor exists. Without it, TierIcon keeps its
        // default.
        if (_unit.Unit != null) TierIcon = FormatTier();

        Update();
    }

    protected virtual string FormatTier()
    {
        // Casts the tier enum to its number. Tier value 3 gives "tier_3".
        return string.Format("tier_{0}", (int) _unit.Unit.Tier);
    }

    protected virtual void SetUnitIcon()
    {
        SetImage(ImageProperty, DataHelper.GetUnitIcon(_unit));
    }

    /// <summary>
    /// Colour tag that opens the lost count. Each coloured span is closed by "[-]".
    /// </summary>
    protected virtual string GetFirstColor()
    {
        return "[ff1c04]";
    }

    protected virtual string GetSecondColor()
    {
        return "[81c422]";
    }

    /// <summary>
    /// Two cases decide the text. If some units survived and not everything is visible, for example
    /// 50 total and 20 lost, the text shows "20/?", the bar is 0, and UnknownType is false because
    /// lost is above 0. If all units were lost, or everything is visible, the total is shown and
    /// the bar is lost/total, for example 20/50 = 0.4.
    /// </summary>
    private void SimpleBattleMail()
    {
        var lost = _unit.Lost;
        var total = _unit.Total;

        if (total != lost && !_allVisible)
        {
            Value = GetFirstColor() + FormatLost(lost) + "[-]" + GetSecondColor() + "/?[-]";
            ScrollValue = 0;

            // UnknownType is set only in the hidden-total branch, and only when nothing was lost.
            UnknownType = lost <= 0;
        }
        else
        {
            Value = GetFirstColor() + FormatLost(lost) + "[-]" + GetSecondColor() + "/" + total.ConvertIntNumberToString(10000, true) + "[-]";
            // A zero total gives a bar of 0 and avoids dividing by zero.
            ScrollValue = total > 0 ? (float)lost / total : 0;
        }
    }

    private string FormatLost(long lost)
    {
        // Lost is formatted with a different first argument to ConvertIntNumberToString than the
        // total in SimpleBattleMail.
        return lost.ConvertIntNumberToString(10001, true);
    }
}
