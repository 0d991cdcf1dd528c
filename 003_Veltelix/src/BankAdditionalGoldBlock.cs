/*
 * Displays a bank bonus-gold line: a localized label and the constructor's amount, shown as "+"
 * and the number with separators. Both texts are exposed as EZData string properties and are
 * filled once the control is created.
 */
using EZData;

public class BankAdditionalGoldBlock : DynamicControl
{
    protected readonly float _money;

    public BankAdditionalGoldBlock(float money)  : base("BankPanel/BankAdditionalGoldBlock")
    {
        _money = money;
    }
    
    /// <summary>
    /// Each text has three parts: a private Property backing field, a public accessor for it, and a
    /// string wrapper that reads and writes its value.
    /// </summary>
    private readonly EZData.Property<string> _privateAdditionalGoldTextProperty = new EZData.Property<string>();

    public EZData.Property<string> AdditionalGoldTextProperty 
    {
        get { return _privateAdditionalGoldTextProperty; }
    }

    public string AdditionalGoldText
    {
        get { return AdditionalGoldTextProperty.GetValue(); }
        set { AdditionalGoldTextProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateAdditionalGoldValueProperty = new EZData.Property<string>();

    public EZData.Property<string> AdditionalGoldValueProperty 
    {
        get { return _privateAdditionalGoldValueProperty; }
    }

    public string AdditionalGoldValue
    {
        get { return AdditionalGoldValueProperty.GetValue(); }
        set { AdditionalGoldValueProperty.SetValue(value); }
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        Initialize();
    }

    /// <summary>
    /// Overridable; CreateControls calls it only after base.CreateControls has run.
    /// </summary>
    protected virtual void Initialize()
    {
        AdditionalGoldText = Language.Bank_Dialog.BonusGold;
        AdditionalGoldValue = "+" + Helper.FormatNumberWithSeparator(_money);
    }
}
