/*
 * Control showing one unit stack of an army. The constructor fixes the counter text and its
 * visibility from the chosen UnitCounterType. CreateControls looks the unit up in the game
 * dictionary to set its tier icon and a fraction-specific image. When showDetails is true, the
 * press handlers drive a highlight flag and a click opens the unit details panel for the stack's
 * id, count and fraction; when false, all three handlers do nothing.
 */
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;
using Data;

/// <summary>
/// Контрол, отображающий войско в генералах. Имеет визуал - картинка перса, и число
/// </summary>
public class ArmyUnit : DynamicControl
{
    public enum UnitCounterType
    {
        Default,// ххххх
        Near,// сотни, тысячи и тд
        Invisible,// без счетчика
    }


    private readonly ArmyBaseBlock.UnitData _unit;
    private readonly bool _showDetails;
    private readonly bool _isMyUnit;
    private readonly bool _isDismissal;


    public ArmyUnit(ArmyBaseBlock.UnitData unit, UnitCounterType counterType = UnitCounterType.Default, bool showDetails = false, bool isMyUnit = false, bool isDismissal = false) : base("Common/ArmyUnit")
    {
        _unit = unit;
        _showDetails = showDetails;
        _isMyUnit = isMyUnit;
        _isDismissal = isDismissal;
        // The count text is still computed for Invisible, using the exact-number format; only its
        // visibility is turned off.
        CounterVisible = counterType != UnitCounterType.Invisible;
        Count = CountToString(counterType, unit.Count);
    }
    
    private readonly Property<Texture2D> _privateTextureProperty = new Property<Texture2D>();
    private readonly Property<string> _privateCountProperty = new Property<string>();
    private readonly Property<bool> _privateCounterVisibleProperty = new Property<bool>();
    private readonly Property<bool> _privateClickEffectEnableProperty = new Property<bool>();
    private readonly Property<string> _privateTierIconProperty = new Property<string>();

    public Property<Texture2D> TextureProperty
    {
        get { return _privateTextureProperty; }
    }

    public Texture2D Texture
    {
        get { return TextureProperty.GetValue(); }
        set { TextureProperty.SetValue(value); }
    }

    public Property<string> CountProperty
    {
        get { return _privateCountProperty; }
    }

    public string Count
    {
        get { return CountProperty.GetValue(); }
        set { CountProperty.SetValue(value); }
    }

    public Property<bool> CounterVisibleProperty
    {
        get { return _privateCounterVisibleProperty; }
    }

    public bool CounterVisible
    {
        get { return CounterVisibleProperty.GetValue(); }
        set { CounterVisibleProperty.SetValue(value); }
    }

    public Property<bool> ClickEffectEnableProperty
    {
        get { return _privateClickEffectEnableProperty; }
    }

    public bool ClickEffectEnable
    {
        get { return ClickEffectEnableProperty.GetValue(); }
        set
        {
            ClickEffectEnableProperty.SetValue(value);
        }
    }

    public Property<string> TierIconProperty
    {
        get { return _privateTierIconProperty; }
    }

    public string TierIcon
    {
        get { return TierIconProperty.GetValue(); }
        set { TierIconProperty.SetValue(value); }
    }

    public void PressStart()
    {
        if (!_showDetails) return;

        // The highlight is not switched on while a panel is opening. PressEnd still clears it
        // either way.
        if (!PanelManager.Instance.IsPanelOpening)
        {
            ClickEffectEnable = true;
        }
    }

    public void PressEnd()
    {
        if (!_showDetails) return;

        ClickEffectEnable = false;
    }

    public void Click()
    {
        if (!_showDetails) return;
        
        // The city id is read from the control's Data, while the count and fraction passed are
        // those of this stack.
        PanelManager.OpenUnitDetails(Data.CityId, _unit.Id, _isMyUnit, true, _isDismissal, false, _unit.Count, _unit.Fraction);
    }

    /// <summary>
    /// Used for the unit image; subclasses may replace the stack's own fraction.
    /// </summary>
    protected virtual int Fraction { get { return _unit.Fraction; } }

    protected override void CreateControls()
    {
        base.CreateControls();

        // Both the tier icon and the image are derived from the game dictionary entry for the
        // stack's unit id.
        var unit = CoreBase.Game.Dictionary.Units[_unit.Id];
        TierIcon = FormatTierIcon(unit);

        SetUnitImage(unit);
    }

    protected virtual string FormatTierIcon(DictionaryInfo.Unit unitData)
    {
        // Example: a unit with tier 3 gives tier_3.
        return string.Format("tier_{0}", (int)unitData.Tier);
    }

    protected virtual void SetUnitImage(DictionaryInfo.Unit unit)
    {
        SetImage(TextureProperty, DataHelper.GetUnitIcon(unit, Fraction));
    }

    private string CountToString(UnitCounterType counterType, long count)
    {
        // Near maps the count to graded labels with inclusive upper bounds. For example, 100 maps
        // to entry 1, 5000 to entry 3, 25000 to entry 4, and anything above 1,000,000 to entry 9.
        // Entry 0 is never used, and zero or negative counts fall into the first band.
        if(counterType == UnitCounterType.Near)
        {
            if (count <= 100) return (string)Language.CommandCenter_MarchMoreDetailed_Screen.AmountGradation[1];
            if (count <= 1000) return (string)Language.CommandCenter_MarchMoreDetailed_Screen.AmountGradation[2];
            if (count <= 10000) return (string)Language.CommandCenter_MarchMoreDetailed_Screen.AmountGradation[3];
            if (count <= 25000) return (string)Language.CommandCenter_MarchMoreDetailed_Screen.AmountGradation[4];
            if (count <= 50000) return (string)Language.CommandCenter_MarchMoreDetailed_Screen.AmountGradation[5];
            if (count <= 100000) return (string)Language.CommandCenter_MarchMoreDetailed_Screen.AmountGradation[6];
            if (count <= 250000) return (string)Language.CommandCenter_MarchMoreDetailed_Screen.AmountGradation[7];
            if (count <= 1000000) return (string)Language.CommandCenter_MarchMoreDetailed_Screen.AmountGradation[8];
            return (string)Language.CommandCenter_MarchMoreDetailed_Screen.AmountGradation[9];
        }

        // Default and Invisible both prefix x to the exact number, formatted with separators and
        // without a dot.
        return "x" + Helper.FormatNumberWithSeparator(count, isUseDot: false);
    }
}
