using EZData;
using Braredex.Vikings.Server.API.Dictionary;

/// <summary>
/// A single premium-bonus row: the label is looked up by boost type, and the value is shown either
/// as formatted text or as an icon.
/// </summary>
internal class VipCharacteristicItem : DynamicControl
{
    private readonly Property<string> _privateDescriptionTextProperty = new Property<string>();
    private readonly Property<string> _privateValueTextProperty = new Property<string>();
    private readonly Property<bool> _privateIsDarkProperty = new Property<bool>();
    private readonly Property<bool> _privateIsIconProperty = new Property<bool>();

    public VipCharacteristicItem(VipLevelBoostData data, bool isDark) : base("BuyVipAccount/CharacteristicItem")
    {
        if (data == null)
        {
            Clean();
        }
        else
        {
            // Set values
            DescriptionText = Language.Vip_Bonuses_Screen.BonusList[(int)data.BoostType];
            ValueText = string.Empty;
            IsIcon = false;

            switch (data.BoostType)
            {
                case BoostType.Daily:
                case BoostType.Relocation:
                case BoostType.Bonus:
                    // These boosts only have an on/off meaning, so an icon is shown in place of a
                    // number.
                    IsIcon = true;
                    break;

                case BoostType.UltraAttackBonus:
                case BoostType.ShortAttackBonus:
                case BoostType.AdminReportsBonus:
                    ValueText = "+" + data.BoostValue;
                    break;

                case BoostType.NpcAttackCooldownDit:
                    // BoostValue is in seconds and is shown in minutes; for example, 90 is shown
                    // as "1.5" followed by the minute label.
                    ValueText = data.BoostValue / 60f + " " + Language.Common.Timer_Minute;
                    break;
                    
                default:
                    // Any boost type without its own case is shown as a percentage.
                    ValueText = "+" + data.BoostValue + "%";
                    break;
            }

            IsDark = isDark;
        }
    }

    /// <summary>
    /// The Property instance that provides data for the DescriptionText property.
    /// </summary>
    public Property<string> DescriptionTextProperty
    {
        get { return _privateDescriptionTextProperty; }
    }

    /// <summary>
    /// The text used for descriprion.
    /// </summary>
    public string DescriptionText
    {
        get { return DescriptionTextProperty.GetValue(); }
        set { DescriptionTextProperty.SetValue(value); }
    }

    /// <summary>
    /// The Property instance that provides data for the ValueText property.
    /// </summary>
    public Property<string> ValueTextProperty
    {
        get { return _privateValueTextProperty; }
    }

    /// <summary>
    /// The text used for the value.
    /// </summary>
    public string ValueText
    {
        get { return ValueTextProperty.GetValue(); }
        set { ValueTextProperty.SetValue(value); }
    }

    /// <summary>
    /// The Property instance that provides data for the IsDark property.
    /// </summary>
    public Property<bool> IsDarkProperty
    {
        get { return _privateIsDarkProperty; }
    }

    /// <summary>
    /// True if the row is shown as dark. False, if the row is light.
    /// </summary>
    public bool IsDark
    {
        get { return IsDarkProperty.GetValue(); }
        set { IsDarkProperty.SetValue(value); }
    }

    /// <summary>
    /// The Property instance that provides data for the IsIcon property.
    /// </summary>
    public Property<bool> IsIconProperty
    {
        get { return _privateIsIconProperty; }
    }

    /// <summary>
    /// True if the value is shown as icon. False, if we are showing numbers.
    /// </summary>
    public bool IsIcon
    {
        get { return IsIconProperty.GetValue(); }
        set { IsIconProperty.SetValue(value); }
    }

    /// <summary>
    /// The preferable size of the control.
    /// </summary>
    public override Point PreferableSize
    {
        // Fixed row size of 768 by 36.
        get { return new Point(768, 36); }
    }
}
