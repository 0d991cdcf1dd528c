/*
 * Builds one collapsible row of the defence summary list for a single battle. CreateControls sets
 * the title from the battle type, formats the local date, and sums the defender's lost and total
 * units, counting only units suitable for that battle type. ToggleClick only raises
 * OnToggleClicked; the owner then sets Extended. The Extended setter builds the detail rows on
 * expand and clears all children on collapse. The detail rows are participant cards, alliance
 * info, a loss table for each side and, when present, souls gained. Virtual helpers let subclasses
 * replace the empty blocks, the alliance slot and the spacing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using ResultType = Braredex.Vikings.Server.API.BattleResultType;
using LocationType = Braredex.Vikings.Server.API.Dictionary.LocationType;

public class DefenceSummaryMailBattleBlock : DefenceSummaryBlock
{
    /// <summary>
    /// Raised by ToggleClick with this block as the argument; the block does not change Extended
    /// itself in response.
    /// </summary>
    public event ParameterHandler<DefenceSummaryMailBattleBlock> OnToggleClicked;
    public readonly Data.DefenceSummaryMailData.BattleData Battle;
    private readonly EZData.Property<string> _privateTitleProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateDateTimeTextProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateUnitsLostProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateUnitsTotalProperty = new EZData.Property<string>();
    private readonly EZData.Property<bool> _privateExtendedProperty = new EZData.Property<bool>();

    public DefenceSummaryMailBattleBlock(Data.DefenceSummaryMailData.BattleData battle)
        : base("DefenceSummaryMailBattleBlock", false)
    {
        Battle = battle;
    }

    public EZData.Property<string> TitleProperty { get { return _privateTitleProperty; } }
    public string Title { get { return TitleProperty.GetValue(); } set { TitleProperty.SetValue(value); } }
    public EZData.Property<string> DateTimeTextProperty { get { return _privateDateTimeTextProperty; } }
    public string DateTimeText { get { return DateTimeTextProperty.GetValue(); } set { DateTimeTextProperty.SetValue(value); } }
    public EZData.Property<string> UnitsLostProperty { get { return _privateUnitsLostProperty; } }
    public string UnitsLost { get { return UnitsLostProperty.GetValue(); } set { UnitsLostProperty.SetValue(value); } }
    public EZData.Property<string> UnitsTotalProperty { get { return _privateUnitsTotalProperty; } }
    public string UnitsTotal { get { return UnitsTotalProperty.GetValue(); } set { UnitsTotalProperty.SetValue(value); } }
    public EZData.Property<bool> ExtendedProperty { get { return _privateExtendedProperty; } }

    /// <summary>
    /// Assigning the current value does nothing, so children are not rebuilt needlessly; a real
    /// change updates the bound property first, then extends or collapses.
    /// </summary>
    public bool Extended
    {
        get
        {
            return ExtendedProperty.GetValue();
        }
        set
        {
            if (Extended == value) { return; }

            ExtendedProperty.SetValue(value);

            if (value) { Extend(); }
            else { Collapse(); }
        }
    }

    public void ToggleClick()
    {
        if (OnToggleClicked != null) { OnToggleClicked(this); }
    }

    public override Transform ContentTransform
    {
        get
        {
            return Find("content");
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        // Battle types other than Onslaught, Attack and Spy leave Title unset.
        switch (Battle.Type)
        {
            case Braredex.Vikings.Server.API.BattleMailType.Onslaught: Title = Language.Common.Onslaught; break;
            case Braredex.Vikings.Server.API.BattleMailType.Attack: Title = Language.Common.Attack; break;
            case Braredex.Vikings.Server.API.BattleMailType.Spy: Title = Language.Common.Reconnaissance; break;
            default: break;
        }

        // Uses 24-hour time followed by day/month/year, after converting the battle date to local
        // time.
        DateTimeText = Battle.Date.ToLocalTime().ToString("HH:mm:ss dd/MM/yyyy");

        // Sums are accumulated as long, using the same IsSuitable filter as the defender's loss
        // table in AddDefenceBlocks; for example, suitable units with 5 of 20 and 0 of 10 lost
        // give 5 and 30.
        var lost = 0L;
        var total = 0L;

        foreach (var u in Battle.Defender.Units.List.Where(u => u.IsSuitable(Battle.Type)))
        {
            lost += u.Lost;
            total += u.Total;
        }

        UnitsLost = Helper.FormatNumberWithSeparator(lost);
        UnitsTotal = Helper.FormatNumberWithSeparator(total);
    }

    private void Collapse()
    {
        // Collapse only removes the children; the summary fields set in CreateControls stay as
        // they are.
        CleanChilds();
    }

    private void Extend()
    {
        // Clearing first means extending again never duplicates the detail rows.
        CleanChilds();

        AddDefenceBlocks();
    }

    private void AddDefenceBlocks()
    {
        // won is true only when the battle result is Victory; it sets the user's own loss table
        // and the empty block, and is inverted for the other side.
        var won = Battle.ResultType == ResultType.Victory;

        // First row: the user's alliance card and the user card side by side, built from the same
        // battle with opposite flags for the base constructor.
        var defenceUsersHorizontal = this.AddChild<MailReportHorizontalLayout>(IoCSetup.Resolve<MailReportHorizontalLayout>());
        defenceUsersHorizontal.AddChild<DefenceSummaryMailAlliance>(new DefenceSummaryMailAlliance(Battle, false));
        defenceUsersHorizontal.AddChild<DefenceSummaryMailUser>(new DefenceSummaryMailUser(Battle, true));

        AddCommonBlockSpacing();

        // Second row: an empty block, then either the other side's alliance info or a second empty
        // block.
        var allianceOrEmptyBlockAndBannerInThroneDefence = this.AddChild<MailReportHorizontalLayout>(IoCSetup.Resolve<MailReportHorizontalLayout>());
        allianceOrEmptyBlockAndBannerInThroneDefence.AddChild<DynamicControl>(CreateEmptyBlock(won));
        // The location type comes from the mail's user, not from the battle itself.
        AddEnemyAllianceInfoBlockInThroneDefence(allianceOrEmptyBlockAndBannerInThroneDefence, Mail.User.Location.Type);

        AddCommonBlockSpacing();

        var unitsLostAndTotal = this.AddChild<MailReportHorizontalLayout>(IoCSetup.Resolve<MailReportHorizontalLayout>());
        // Third row: two loss tables. The user's own units are always fully visible, while the
        // other side's units are fully visible only when won is true, and its Won flag is the
        // inverse.
        unitsLostAndTotal.AddChild<DefenceSummaryMailUnitsBlock>(new DefenceSummaryMailUnitsBlock(new DefenceSummaryMailUnitsBlock.UnitsData
        {
            Title = Language.ReportsMoreDetailed_Dialogs.Losses,
            Units = Battle.Defender.Units.List.Where(u => u.IsSuitable(Battle.Type)),
            AllVisible = true,
            IsMyUnit = true,
            Won = won,
        }, 3));
        unitsLostAndTotal.AddChild<DefenceSummaryMailUnitsBlock>(new DefenceSummaryMailUnitsBlock(new DefenceSummaryMailUnitsBlock.UnitsData
        {
            Title = Language.ReportsMoreDetailed_Dialogs.Losses,
            Units = Battle.Attacker.Units.List.Where(u => u.IsSuitable(Battle.Type)),
            AllVisible = won,
            IsMyUnit = false,
            Won = !won,
        }, 3));

        AddCommonBlockSpacing();

        // The souls-gain block and its trailing spacing are added only when the defender received
        // at least one present.
        if (Battle.Defender.Presents.Count > 0)
        {
            this.AddChild<DefenceSummaryMailSoulsGain>(new DefenceSummaryMailSoulsGain(Battle.Defender.Presents.List));

            AddCommonBlockSpacing();
        }
    }

    protected virtual DynamicControl CreateEmptyBlock(bool won)
    {
        // This is overridable. By default it returns an empty block with a fixed height, coloured
        // by the won flag it receives.
        return new DefenceSummaryMailEmptyBlock(93, won);
    }

    protected virtual void AddEnemyAllianceInfoBlockInThroneDefence(DynamicControl h, LocationType locationType)
    {
        // On a JarlThrone location, when the result is not Victory, the alliance slot becomes an
        // empty block marked as won; otherwise the other side's alliance is shown with won set
        // when the result is not Victory.
        if (locationType == LocationType.JarlThrone && Battle.ResultType != ResultType.Victory)
        {
            h.AddChild<DynamicControl>(CreateEmptyBlock(won: true));
        }
        else
        {
            h.AddChild<DefenceSummaryMailAllianceInfoBlock>(new DefenceSummaryMailAllianceInfoBlock(Battle.Attacker.User.Alliance, won: Battle.ResultType != ResultType.Victory));
        }
    }

    /// <summary>
    /// This is called between every pair of rows, so an override changes all gaps in the expanded
    /// content at once.
    /// </summary>
    protected virtual void AddCommonBlockSpacing()
    {
        this.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(6));
    }
}
