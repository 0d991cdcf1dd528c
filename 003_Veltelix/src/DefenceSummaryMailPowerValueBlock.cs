/*
 * Shows one side's lost power in a defence summary as a negative number, with the constructor flag
 * choosing which side.
 */
using EZData;

public class DefenceSummaryMailPowerValueBlock : DefenceSummaryBlock
{
    private readonly bool _attackers;
    private readonly EZData.Property<string> _privateValueProperty = new EZData.Property<string>();

    public DefenceSummaryMailPowerValueBlock(bool attackers) : base("DefenceSummaryMailPowerValueBlock", false)
    {
        _attackers = attackers;
    }

    public EZData.Property<string> ValueProperty { get { return _privateValueProperty; } }
    public string Value { get { return ValueProperty.GetValue(); } set { ValueProperty.SetValue(value); } }

    protected override void CreateControls()
    {
        base.CreateControls();

        // XOR flips the inherited Victory only when the flag is set, so the two sides' blocks show
        // opposite results.
        Victory ^= _attackers;

        // The loss is cast to long before it is negated, so 1500 lost is shown as -1500.
        Value = Helper.FormatNumberWithSeparator(-(long)(_attackers ? Mail.DefenceSummary.LostAttackersPower : Mail.DefenceSummary.LostDefendersPower));
    }
}
