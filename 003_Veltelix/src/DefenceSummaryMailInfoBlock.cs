/*
 * Fills the header of a defence summary mail when the control is built. It shows the location
 * type, defender units lost versus total with their ratio in ScrollValue, the battle and attack
 * counts, and current versus maximum defenders. All values come from Mail.DefenceSummary.
 * SetDefendersCountText is a separate protected method, so subclasses can call it on its own.
 */
using System;
using System.Linq;
using EZData;

public class DefenceSummaryMailInfoBlock : DefenceSummaryBlock
{
    /// <summary>
    /// The location type is stored as an int, and the typed LocationType accessor casts in both
    /// directions.
    /// </summary>
    private readonly EZData.Property<int> _privateLocationTypeProperty = new EZData.Property<int>();
    private readonly EZData.Property<string> _privateLostUnitsProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateTotalUnitsProperty = new EZData.Property<string>();
    private readonly EZData.Property<float> _privateScrollValueProperty = new EZData.Property<float>();
    private readonly EZData.Property<string> _privateBattlesCountProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateAttacksCountProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateDefendersCountProperty = new EZData.Property<string>();

    public DefenceSummaryMailInfoBlock() : base("DefenceSummaryMailInfoBlock", false) { }

    public EZData.Property<int> LocationTypeProperty { get { return _privateLocationTypeProperty; } }
    public Braredex.Vikings.Server.API.Dictionary.LocationType LocationType { get { return (Braredex.Vikings.Server.API.Dictionary.LocationType)LocationTypeProperty.GetValue(); } set { LocationTypeProperty.SetValue((int)value); } }
    public EZData.Property<string> LostUnitsProperty { get { return _privateLostUnitsProperty; } }
    public string LostUnits { get { return LostUnitsProperty.GetValue(); } set { LostUnitsProperty.SetValue(value); } }
    public EZData.Property<string> TotalUnitsProperty { get { return _privateTotalUnitsProperty; } }
    public string TotalUnits { get { return TotalUnitsProperty.GetValue(); } set { TotalUnitsProperty.SetValue(value); } }
    public EZData.Property<float> ScrollValueProperty { get { return _privateScrollValueProperty; } }
    public float ScrollValue { get { return ScrollValueProperty.GetValue(); } set { ScrollValueProperty.SetValue(value); } }
    public EZData.Property<string> BattlesCountProperty { get { return _privateBattlesCountProperty; } }
    public string BattlesCount { get { return BattlesCountProperty.GetValue(); } set { BattlesCountProperty.SetValue(value); } }
    public EZData.Property<string> AttacksCountProperty { get { return _privateAttacksCountProperty; } }
    public string AttacksCount { get { return AttacksCountProperty.GetValue(); } set { AttacksCountProperty.SetValue(value); } }
    public EZData.Property<string> DefendersCountProperty { get { return _privateDefendersCountProperty; } }
    public string DefendersCount { get { return DefendersCountProperty.GetValue(); } set { DefendersCountProperty.SetValue(value); } }

    protected override void CreateControls()
    {
        base.CreateControls();

        LocationType = Mail.DefenceSummary.User.Location.Type;

        // Both sums iterate DefendersUnits, adding Lost and Total across all entries with no
        // filter by battle type.
        var lostUnits = Mail.DefenceSummary.DefendersUnits.Sum(u => u.Lost);
        var totalUnits = Mail.DefenceSummary.DefendersUnits.Sum(u => u.Total);

        LostUnits = Helper.FormatNumberWithSeparator(lostUnits);
        TotalUnits = Helper.FormatNumberWithSeparator(totalUnits);
        // This is the fraction lost: 30 lost of 120 gives 0.25, and a total of zero gives 1
        // instead of dividing by zero.
        ScrollValue = totalUnits > 0 ? ((float)lostUnits / totalUnits) : 1;

        BattlesCount = Helper.FormatNumberWithSeparator(Mail.DefenceSummary.BattlesCount);
        AttacksCount = Helper.FormatNumberWithSeparator(Mail.DefenceSummary.AttackersCountSummary);

        SetDefendersCountText();
    }

    protected void SetDefendersCountText()
    {
        // The maximum comes from the game dictionary's MaximumDefensiveUnits constant, not from
        // the mail.
        var maxDefenceCount = CoreBase.Game.Dictionary.GetConstant(Braredex.Vikings.Server.API.Dictionary.CommonConstants.MaximumDefensiveUnits);
        var defensiveUnitsCount = Mail.DefenceSummary.DefendersCountCurrent;

        var defensiveUnitsCountString = Helper.FormatNumberWithSeparator(defensiveUnitsCount);
        // Below the maximum, the current count is wrapped in an NGUI colour tag; at or above it,
        // the count stays plain. For example, 40 of 50 gives "[ff1c04]40[-]/50".
        if (defensiveUnitsCount < maxDefenceCount) { defensiveUnitsCountString = string.Format("[ff1c04]{0}[-]", defensiveUnitsCountString); }
        DefendersCount = string.Format("{0}/{1}", defensiveUnitsCountString, Helper.FormatNumberWithSeparator(maxDefenceCount));
    }
}
