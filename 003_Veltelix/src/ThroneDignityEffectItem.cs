/*
 * Shows one effect bonus as a localized name and a formatted value, exposed through the bindable
 * Text and Value properties. The constructor only stores the bonus and the selectable flag.
 * CreateControls fills both texts from them. PreferableSize passes the flag to the size controller
 * before the base size is computed, so selectable rows can be sized differently.
 */
using EZData;
using UnityEngine;

/// <summary>
/// Бонус титула
/// </summary>
public class ThroneDignityEffectItem : DynamicControl
{
    /// <summary>
    /// Данные бонуса
    /// </summary>
    private readonly EffectBonus _bonus;

    /// <summary>
    /// выбираемый элемент (цвет текста)
    /// </summary>
    private readonly bool _isSelectable;

    /// <summary>
    /// Текст
    /// </summary>
    private readonly Property<string> _privateTextProperty = new Property<string>();

    /// <summary>
    /// Текст
    /// </summary>
    public Property<string> TextProperty
    {
        get { return _privateTextProperty; }
    }

    /// <summary>
    /// Текст
    /// </summary>
    public string Text
    {
        get { return TextProperty.GetValue(); }
        set { TextProperty.SetValue(value); }
    }

    /// <summary>
    /// Значение
    /// </summary>
    private readonly Property<string> _privateValueProperty = new Property<string>();

    /// <summary>
    /// Значение
    /// </summary>
    public Property<string> ValueProperty
    {
        get { return _privateValueProperty; }
    }

    /// <summary>
    /// Значение
    /// </summary>
    public string Value
    {
        get { return ValueProperty.GetValue(); }
        set { ValueProperty.SetValue(value); }
    }

    /// <summary>
    /// Конструктор
    /// </summary>
    public ThroneDignityEffectItem(EffectBonus bonus, bool isSelectable = false) : base("WorldThrone/ThroneDignityEffectItem")
    {
        _bonus = bonus;
        _isSelectable = isSelectable;
    }

    public override Point PreferableSize
    {
        get
        {
            // The size controller may be absent; then the flag is skipped and the base size is
            // returned as is.
            if (_preferableSizeController != null)
            {
                _preferableSizeController.SetParameter("isSelectable", _isSelectable);
            }

            return base.PreferableSize;
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        // A null bonus leaves Text and Value unset, but the prefab controls are still created.
        if (_bonus == null)
        {
            return;
        }

        Text = LanguageHelper.GetEffectBonusName(_bonus.Effect);

        EffectBonus bonus = _bonus;
        string positiveColor = PositiveColor;
        // Passes true and the two colour tags from the overridable properties below, so a subclass
        // changes the colouring by overriding them rather than this method.
        Value = DataHelper.FormatEffectBonusValue(bonus, true, positiveColor, NegativeColor);
    }

    protected virtual string PositiveColor
    {
        get { return "[4d730f]"; }
    }

    protected virtual string NegativeColor
    {
        get { return "[8D0802]"; }
    }
}
