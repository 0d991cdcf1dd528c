/*
 * Renders one VIP boost as a row: a description looked up by boost type, and a value whose form
 * depends on the type. The value can be an icon, a "+N" count, a number of minutes, a signed
 * percent, or a coloured material class name. Data arrives through the constructor; with no data,
 * CreateControls cleans the control and sets nothing. UpdateTile later toggles the icon, but only
 * for the boost types that use one.
 */
using Braredex.Vikings.Server.API.Dictionary;
public class VipCharacteristicItemTile : DynamicControl
{
    private readonly EZData.Property<string> _privateDescriptionTextProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateValueTextProperty = new EZData.Property<string>();
    private readonly EZData.Property<bool> _privateIsIconProperty = new EZData.Property<bool>();
    private readonly EZData.Property<bool> _privateIsLastProperty = new EZData.Property<bool>();
    /// <summary>
    /// The setter is protected so a subclass can assign the data after calling the base
    /// constructor.
    /// </summary>
    protected VipLevelBoostData VipLevelBoostData { get; set; }

    public VipCharacteristicItemTile(string prefab = "BuyVipAccount/CharacteristicItemTile", VipLevelBoostData data = null)
        : base(prefab)
    {
        VipLevelBoostData = data;
    }
    
    public EZData.Property<string> DescriptionTextProperty => _privateDescriptionTextProperty;
    public string DescriptionText
    {
      get { return DescriptionTextProperty.GetValue(); }
      set { DescriptionTextProperty.SetValue(value); }
    }
    public EZData.Property<string> ValueTextProperty => _privateValueTextProperty;
    public string ValueText
    {
      get { return ValueTextProperty.GetValue(); }
      set { ValueTextProperty.SetValue(value); }
    }
    public EZData.Property<bool> IsIconProperty => _privateIsIconProperty;
    public bool IsIcon
    {
      get { return IsIconProperty.GetValue(); }
      set { IsIconProperty.SetValue(value); }
    }
    public EZData.Property<bool> IsLastProperty => _privateIsLastProperty;
    public bool IsLast
    {
      get { return IsLastProperty.GetValue(); }
      set { IsLastProperty.SetValue(value); }
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        // With no boost data there is nothing to show, so the control is cleaned and no text is
        // set.
        if (VipLevelBoostData == null) {
            Clean();
            return;
        }

        // BonusList is indexed by the integer value of BoostType.
        DescriptionText = (string)Language.Vip_Bonuses_Screen.BonusList[ (int)VipLevelBoostData.BoostType];
        // Reset first; the icon cases below leave it empty.
        ValueText = string.Empty;

        switch (VipLevelBoostData.BoostType)
        {
            // These types show an icon instead of a value.
            case Braredex.Vikings.Server.API.Dictionary.BoostType.VipNevermindAlchemy10:
            case Braredex.Vikings.Server.API.Dictionary.BoostType.VipNevermindAlchemy11:
            case Braredex.Vikings.Server.API.Dictionary.BoostType.VipNevermindAlchemy12:
            case Braredex.Vikings.Server.API.Dictionary.BoostType.MarketRestoreKeys:
            case Braredex.Vikings.Server.API.Dictionary.BoostType.MarketRestoreGiftPoints:
            case Braredex.Vikings.Server.API.Dictionary.BoostType.MarketRestoreLegendaryJewelryRenHeal:
            case Braredex.Vikings.Server.API.Dictionary.BoostType.MarketRestoreClanTalentExchangeKeys:
            {
                IsIcon = true;
                break;
            }
            case Braredex.Vikings.Server.API.Dictionary.BoostType.VipNevermindAlchemy9:
            case Braredex.Vikings.Server.API.Dictionary.BoostType.VipNevermindScavenger5:
            case Braredex.Vikings.Server.API.Dictionary.BoostType.RetrieveDailyQuestChest:
            {
                // The raw value gets a plus sign, e.g. 3 becomes "+3".
                ValueText = "+" + VipLevelBoostData.BoostValue;
                break;
            }
            case Braredex.Vikings.Server.API.Dictionary.BoostType.RetrieveFreeItems:
            {
                // Divided by 60f, so the result can be fractional; e.g. 90 becomes 1.5 followed by
                // the minute label.
                ValueText = (VipLevelBoostData.BoostValue / 60f) + " " + Language.Common.Timer_Minute;
                break;
            }
            case Braredex.Vikings.Server.API.Dictionary.BoostType.VipWorldMapDelayModifier:
            {
                // Delay modifiers get a minus sign in front of the formatted percent.
                const string prefix = "-{0}";
                ValueText = string.Format(prefix, Helper.FormatPercent(VipLevelBoostData.BoostValue.ToString()));
                break;
            }
            case Braredex.Vikings.Server.API.Dictionary.BoostType.VipNevermindAlchemy19:
            case Braredex.Vikings.Server.API.Dictionary.BoostType.VipNevermindAlchemy20:
            case Braredex.Vikings.Server.API.Dictionary.BoostType.VipNevermindAlchemy21:
            case Braredex.Vikings.Server.API.Dictionary.BoostType.VipNevermindAlchemy22:
            case Braredex.Vikings.Server.API.Dictionary.BoostType.VipNevermindAlchemy23:
            case Braredex.Vikings.Server.API.Dictionary.BoostType.VipNevermindAlchemy24:
            {
                // Maps Alchemy19 to 1 through Alchemy24 to 6, which requires those six enum
                // members to be consecutive; the same idx picks both the colour and the
                // StoneClassType entry.
                int idx = (int)VipLevelBoostData.BoostType - (int)Braredex.Vikings.Server.API.Dictionary.BoostType.VipNevermindAlchemy19 + 1;
                // The class name is wrapped in "[colour]…[-]" tags so only that text takes the
                // colour.
                ValueText = string.Format("[{0}]{1}[-]", DataHelper.GetMaterialClassTypeColor((MaterialClassType) idx), Language.Jewellery_Dialog.StoneClassType[idx].Value);
                break;
            }
            case Braredex.Vikings.Server.API.Dictionary.BoostType.VipNevermindHerbalism19:
            case Braredex.Vikings.Server.API.Dictionary.BoostType.VipNevermindHerbalism20:
            case Braredex.Vikings.Server.API.Dictionary.BoostType.VipNevermindHerbalism21:
            case Braredex.Vikings.Server.API.Dictionary.BoostType.VipNevermindHerbalism22:
            case Braredex.Vikings.Server.API.Dictionary.BoostType.VipNevermindHerbalism23:
            case Braredex.Vikings.Server.API.Dictionary.BoostType.VipNevermindHerbalism24:
            {
                // Same 1-to-6 mapping as the alchemy case, counted from Herbalism19.
                int idx = (int)VipLevelBoostData.BoostType - (int)Braredex.Vikings.Server.API.Dictionary.BoostType.VipNevermindHerbalism19 + 1;
                ValueText = string.Format("[{0}]{1}[-]", DataHelper.GetMaterialClassTypeColor((MaterialClassType) idx), Language.Jewellery_Dialog.StoneClassType[idx].Value);
                break;
            }
            case Braredex.Vikings.Server.API.Dictionary.BoostType.VipMonolithsDestroyForceDelayModifier:
            case Braredex.Vikings.Server.API.Dictionary.BoostType.VipFactionTowerTotemDestroyForceDelayModifier:
            case Braredex.Vikings.Server.API.Dictionary.BoostType.VipFactionTowerTradeDelayModifier:
            {
                const string prefix = "-{0}";
                ValueText = string.Format(prefix, Helper.FormatPercent(VipLevelBoostData.BoostValue.ToString()));
                break;
            }
            default:
            {
                // Every other type shows a plus sign and a percent.
                ValueText = string.Format("+{0}", Helper.FormatPercent(VipLevelBoostData.BoostValue.ToString()));
                break;
            }
        }
    }

    /// <summary>
    /// Requires VipLevelBoostData to be set. The icon types take the given flag and all other types
    /// are forced to no icon; the list matches the icon cases in CreateControls.
    /// </summary>
    public void UpdateTile(bool value)
    {
        switch (VipLevelBoostData.BoostType)
        {
            case Braredex.Vikings.Server.API.Dictionary.BoostType.VipNevermindAlchemy10:
            case Braredex.Vikings.Server.API.Dictionary.BoostType.VipNevermindAlchemy11:
            case Braredex.Vikings.Server.API.Dictionary.BoostType.VipNevermindAlchemy12:
            case Braredex.Vikings.Server.API.Dictionary.BoostType.MarketRestoreKeys:
            case Braredex.Vikings.Server.API.Dictionary.BoostType.MarketRestoreLegendaryJewelryRenHeal:
            case Braredex.Vikings.Server.API.Dictionary.BoostType.MarketRestoreGiftPoints:
            case Braredex.Vikings.Server.API.Dictionary.BoostType.MarketRestoreClanTalentExchangeKeys:
                IsIcon = value;
                break;
            default:
                IsIcon = false;
                break;
        }
    }
}
