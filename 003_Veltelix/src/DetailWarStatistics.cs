/*
 * Builds a scrolling list of a player's war statistics for one of six tabs chosen by
 * WarStatisticsType. The constructor fills fixed tables that map each statistic to its caption for
 * each tab. A separate ratio table pairs a divisor statistic with its dividend and the caption of
 * the ratio row. ShowStatistics stores the tab and the UserStatistic snapshot, then
 * FillWarStatistics clears the scroll and adds one row per table entry, with a ratio row straight
 * after any entry that is a ratio divisor. The Hero tab first adds level, experience and skill
 * rows, and while the control is subscribed every hero XP change rebuilds the current tab from the
 * stored snapshot.
 */
using System;
using System.Collections.Generic;
using Braredex.Vikings.Server.API;

/// <summary>
/// Control that shows one statistics tab at a time inside a single Scroll. It keeps the last shown
/// tab and snapshot so it can redraw itself when hero XP changes.
/// </summary>
public class DetailWarStatistics : DynamicControl
{
    //Controls
    protected Scroll _scroll;

    //Data
    private Data.UserStatistic _userStatistics;
    /// <summary>
    /// Tab last passed to ShowStatistics; HeroChangedHandler rebuilds this same tab. Until
    /// ShowStatistics runs it holds the enum default, Common.
    /// </summary>
    private WarStatisticsType _warType;
    /// <summary>
    /// Ratio table keyed by the divisor statistic; the value holds the dividend statistic and the
    /// ratio caption. Example: the LostForces entry yields KilledEnemyForces / LostForces, shown
    /// under the kills-to-losses caption right after the LostForces row.
    /// </summary>
    private Dictionary<StatisticType, KeyValuePair<StatisticType, string>>
        _ratiosDictionary;
    /// <summary>
    /// Caption table for the Common tab; three of its keys (LostForces, Defeats, SpyLost) are ratio
    /// keys. Because SpyLost is one, the Common tab shows the SpyKilled / SpyLost ratio after the
    /// lost spies row, although SpyKilled itself has no row here.
    /// </summary>
    private Dictionary<StatisticType, string> _statisticTypesCommon;
    /// <summary>
    /// Caption table for the Attack tab; its three Unsuccessful entries are ratio keys, so each is
    /// followed by a success-to-failure ratio row.
    /// </summary>
    private Dictionary<StatisticType, string> _statisticTypesAttack;
    /// <summary>
    /// Caption table for the Defence tab; its three Unsuccessful entries are ratio keys and each
    /// gets a ratio row below it.
    /// </summary>
    private Dictionary<StatisticType, string> _statisticTypesDefence;
    /// <summary>
    /// Caption table for the Reinforce tab; ReinforcementsLost and ReinforcementsLoss are ratio
    /// keys, giving two ratio rows.
    /// </summary>
    private Dictionary<StatisticType, string> _statisticTypesReinforce;
    /// <summary>
    /// Caption table for the Hero tab; ten of its entries are ratio keys, so this tab carries the
    /// most ratio rows.
    /// </summary>
    private Dictionary<StatisticType, string> _statisticTypesHero;
    /// <summary>
    /// Caption table for the Spy tab; SpyUnsuccessfulEspionages, SpyLost and
    /// SpyUnsuccessfulDefencesAgainstEspionage are ratio keys, giving three ratio rows.
    /// </summary>
    private Dictionary<StatisticType, string> _statisticTypesSpy;

    /// <summary>
    /// Uses the base layout named EmptyControl. Every table is built here once and only read
    /// afterwards, so each FillWarStatistics call sees the same captions and ratio pairs.
    /// </summary>
    public DetailWarStatistics()
        : base("EmptyControl")
    {
        // Every key here must differ from the StatisticType whose value is 0. CheckForRatio
        // reports a miss with a key of 0, and FillWarStatistics skips any ratio whose key equals
        // 0.
        _ratiosDictionary = new Dictionary<StatisticType, KeyValuePair<StatisticType, string>>
            {
                {StatisticType.LostForces, new KeyValuePair<StatisticType, string>(StatisticType.KilledEnemyForces, Language.Stronghold_Statistics_Common_Screen.RatioKillsLosses)},
                {StatisticType.Defeats, new KeyValuePair<StatisticType, string>(StatisticType.Wins, Language.Stronghold_Statistics_Common_Screen.RatioWinsDefeats)},
                {StatisticType.UnsuccessfulAttacks, new KeyValuePair<StatisticType, string>(StatisticType.SuccessfulAttacks, Language.Stronghold_Statistics_Common_Screen.RatioOfSuccessfulUnsuccessfulAttacks)},
                {StatisticType.UnsuccessfulAttacksOnCities, new KeyValuePair<StatisticType, string>(StatisticType.SuccessfulAttacksOnCities, Language.Stronghold_Statistics_Attack_Screen.RatioOfSuccessfulUnsuccessfulAttacksOnCities)},
                {StatisticType.UnsuccessfulAttacksOnResourceLocations, new KeyValuePair<StatisticType, string>(StatisticType.SuccessfulAttacksOnResourceLocations, Language.Stronghold_Statistics_Attack_Screen.RatioWinsDefeatsOfAttacksOnResourseLocations)},
                {StatisticType.UnsuccessfulDefences, new KeyValuePair<StatisticType, string>(StatisticType.SuccessfulDefences, Language.Stronghold_Statistics_Defense_Screen.RatioOfSuccessfulUnsuccessfulDefenses)},
                {StatisticType.UnsuccessfulDefencesOfCities, new KeyValuePair<StatisticType, string>(StatisticType.SuccessfulDefencesOfCities, Language.Stronghold_Statistics_Defense_Screen.RatioOfSuccessfulUnsuccessfulDefensesCityOfPlayer)},
                {StatisticType.UnsuccessfulDefencesOfResourceLocations, new KeyValuePair<StatisticType, string>(StatisticType.SuccessfulDefencesOfResourceLocations, Language.Stronghold_Statistics_Defense_Screen.RatioOfSuccessfulUnsuccessfulDefensesOfResourceLocations)},
                {StatisticType.ReinforcementsLost, new KeyValuePair<StatisticType, string>(StatisticType.ReinforcementsKilled, Language.Stronghold_Statistics_Reinforcements_Screen.RatioOfKillsLossesInReinforcements)},
                {StatisticType.ReinforcementsLoss, new KeyValuePair<StatisticType, string>(StatisticType.ReinforcementsWin, Language.Stronghold_Statistics_Reinforcements_Screen.RatioOfWinsDefeatsOfYourReinforcements)},
                {StatisticType.HeroLostForces, new KeyValuePair<StatisticType, string>(StatisticType.HeroKilledEnemyForces, Language.Stronghold_Statistics_Common_Screen.RatioKillsLosses)},
                {StatisticType.HeroDefeats, new KeyValuePair<StatisticType, string>(StatisticType.HeroWins, Language.Stronghold_Statistics_Common_Screen.RatioWinsDefeats)},
                {StatisticType.HeroUnsuccessfulAttacks, new KeyValuePair<StatisticType, string>(StatisticType.HeroSuccessfulAttacks, Language.Stronghold_Statistics_Common_Screen.RatioOfSuccessfulUnsuccessfulAttacks)},
                {StatisticType.HeroUnsuccessfulDefences, new KeyValuePair<StatisticType, string>(StatisticType.HeroSuccessfulDefences, Language.Stronghold_Statistics_Defense_Screen.RatioOfSuccessfulUnsuccessfulDefenses)},
                {StatisticType.HeroUnsuccessfulAttacksOnCities, new KeyValuePair<StatisticType, string>(StatisticType.HeroSuccessfulAttacksOnCities, Language.Stronghold_Statistics_Attack_Screen.RatioOfSuccessfulUnsuccessfulAttacksOnCities)},
                {StatisticType.HeroUnsuccessfulDefencesOfCities, new KeyValuePair<StatisticType, string>(StatisticType.HeroSuccessfulDefencesOfCities, Language.Stronghold_Statistics_Defense_Screen.RatioOfSuccessfulUnsuccessfulDefensesCityOfPlayer)},
                {StatisticType.HeroUnsuccessfulAttacksOnResourceLocations, new KeyValuePair<StatisticType, string>(StatisticType.HeroSuccessfulAttacksOnResourceLocations, Language.Stronghold_Statistics_Attack_Screen.RatioWinsDefeatsOfAttacksOnResourseLocations)},
                {StatisticType.HeroUnsuccessfulDefencesOfResourceLocation, new KeyValuePair<StatisticType, string>(StatisticType.HeroSuccessfulDefencesOfResourceLocation, Language.Stronghold_Statistics_Defense_Screen.RatioOfSuccessfulUnsuccessfulDefensesOfResourceLocations)},
                {StatisticType.HeroUnsuccessfulEspionages, new KeyValuePair<StatisticType, string>(StatisticType.HeroSuccessfulEspionages, Language.Stronghold_Statistics_Espionage_Screen.RatioOfSuccessfulUnsuccessfulEspionages)},
                {StatisticType.HeroSuccessfulDefencesAgainstEnemyEspionage, new KeyValuePair<StatisticType, string>(StatisticType.HeroDefencesAgainstEspionage, Language.Stronghold_Statistics_Espionage_Screen.RatioOfSuccessfulUnsuccessfulDefensesAgainstEspionage)},
                {StatisticType.SpyUnsuccessfulEspionages, new KeyValuePair<StatisticType, string>(StatisticType.SpySuccessfulEspionages, Language.Stronghold_Statistics_Espionage_Screen.RatioOfSuccessfulUnsuccessfulEspionages)},
                {StatisticType.SpyLost, new KeyValuePair<StatisticType, string>(StatisticType.SpyKilled, Language.Stronghold_Statistics_Espionage_Screen.RatioOfKillsLossesOfSpies)},
                {StatisticType.SpyUnsuccessfulDefencesAgainstEspionage, new KeyValuePair<StatisticType, string>(StatisticType.SpyDefencesAgainstEspionage, Language.Stronghold_Statistics_Espionage_Screen.RatioOfSuccessfulUnsuccessfulDefensesAgainstEspionage)}
            };
        // Caption strings are read from Language once, when this instance is built, and stored in
        // the tables; rows built later reuse these stored strings.
        _statisticTypesCommon = new Dictionary<StatisticType, string>
            {
                {StatisticType.KilledEnemyForces, Language.Stronghold_Statistics_Common_Screen.DestroyedEnemyForces},
                {StatisticType.LostForces, Language.Stronghold_Statistics_Common_Screen.LostForces},
                {StatisticType.TrainedWarriors, Language.Stronghold_Statistics_Common_Screen.TrainedWarriors},
                {StatisticType.Wins, Language.Stronghold_Statistics_Common_Screen.Wins},
                {StatisticType.Defeats, Language.Stronghold_Statistics_Common_Screen.Defeats},
                {StatisticType.RecoveredWarriorsInInfirmary, Language.Stronghold_Statistics_Common_Screen.RecoveredWarriorsInInfirmary},
                {StatisticType.TroopSize, Language.Stronghold_Statistics_Common_Screen.MaxSizeOfTroop},
                {StatisticType.TrainedInfantrymen, Language.Stronghold_Statistics_Common_Screen.TrainedInfantrymen},
                {StatisticType.RecoveredInfantrymenInInfirmary, Language.Stronghold_Statistics_Common_Screen.RecoveredInfantrymenInInfirmary},
                {StatisticType.KilledInfantrymen, Language.Stronghold_Statistics_Common_Screen.DestroyedOfEnemyInfantrymen},
                {StatisticType.LostInfantrymen, Language.Stronghold_Statistics_Common_Screen.LostInfantrymen},
                {StatisticType.TrainedMarksmen, Language.Stronghold_Statistics_Common_Screen.TrainedMarksmen},
                {StatisticType.RecoveredMarksmenInInfirmary, Language.Stronghold_Statistics_Common_Screen.RecoveredMarksmenInInfirmary},
                {StatisticType.KilledMarksmen, Language.Stronghold_Statistics_Common_Screen.DestroyedOfEnemyMarksmen},
                {StatisticType.LostMarksmen, Language.Stronghold_Statistics_Common_Screen.LostMarksmen},
                {StatisticType.TrainedCavalry, Language.Stronghold_Statistics_Common_Screen.TrainedCavalry},
                {StatisticType.RecoveredCavalryInInfirmary, Language.Stronghold_Statistics_Common_Screen.RecoveredCavalryInInfirmary},
                {StatisticType.KilledCavalry, Language.Stronghold_Statistics_Common_Screen.DestroyedOfEnemyCavalry},
                {StatisticType.LostCavalry, Language.Stronghold_Statistics_Common_Screen.LostCavalry},
                {StatisticType.TrainedKillers, Language.Stronghold_Statistics_Common_Screen.TrainedKillers},
                {StatisticType.RecoveredKillersInInfirmary, Language.Stronghold_Statistics_Common_Screen.RecoveredKillersInInfirmary},
                {StatisticType.KilledKillers, Language.Stronghold_Statistics_Common_Screen.DestroyedOfEnemyKillers},
                {StatisticType.LostKillers, Language.Stronghold_Statistics_Common_Screen.LostKillers},
                {StatisticType.TrainedSiege, Language.Stronghold_Statistics_Common_Screen.TrainedSiege},
                {StatisticType.RecoveredSiegeInInfirmary, Language.Stronghold_Statistics_Common_Screen.RecoveredSiegeInInfirmary},
                {StatisticType.KilledSiege, Language.Stronghold_Statistics_Common_Screen.DestroyedOfEnemySiege},
                {StatisticType.LostSiege, Language.Stronghold_Statistics_Common_Screen.LostSiege},
                {StatisticType.TrainedSpies, Language.Stronghold_Statistics_Common_Screen.TrainedSpies},
                {StatisticType.RecoveredSpiesInInfirmary, Language.Stronghold_Statistics_Common_Screen.RecoveredSpiesInInfirmary},
                {StatisticType.KilledSpies, Language.Stronghold_Statistics_Common_Screen.DestroyedOfEnemySpies},
                {StatisticType.SpyLost, Language.Stronghold_Statistics_Common_Screen.LostSpies},
                {StatisticType.Distance, Language.Stronghold_Statistics_Common_Screen.DistanceTraveledByArmyKm}
            };
        _statisticTypesAttack = new Dictionary<StatisticType, string>
            {
                {StatisticType.Attacks, Language.Stronghold_Statistics_Common_Screen.TotalAttacks},
                {StatisticType.SuccessfulAttacks, Language.Stronghold_Statistics_Common_Screen.SuccessfulAttacks},
                {StatisticType.UnsuccessfulAttacks, Language.Stronghold_Statistics_Common_Screen.UnsuccessfulAttacks},
                {StatisticType.AttacksOnCities, Language.Stronghold_Statistics_Attack_Screen.TotalAttacksOnCitiesMade},
                {StatisticType.SuccessfulAttacksOnCities, Language.Stronghold_Statistics_Attack_Screen.SuccessfulAttacksOnCities},
                {StatisticType.UnsuccessfulAttacksOnCities, Language.Stronghold_Statistics_Attack_Screen.UnsuccessfulAttacksOnCities},
                {StatisticType.AttacksOnResourceLocations, Language.Stronghold_Statistics_Attack_Screen.TotalAttacksMadeOnResourseLocations},
                {StatisticType.SuccessfulAttacksOnResourceLocations, Language.Stronghold_Statistics_Attack_Screen.SuccessfulAttacksOnResourceLocations},
                {StatisticType.UnsuccessfulAttacksOnResourceLocations, Language.Stronghold_Statistics_Attack_Screen.UnsuccessfulAttacksOnResourceLocations}
            };
        _statisticTypesDefence = new Dictionary<StatisticType, string>
            {
                {StatisticType.Defences, Language.Stronghold_Statistics_Defense_Screen.TotalDefenses},
                {StatisticType.SuccessfulDefences, Language.Stronghold_Statistics_Defense_Screen.SuccessfulDefenses},
                {StatisticType.UnsuccessfulDefences, Language.Stronghold_Statistics_Defense_Screen.UnsuccessfulDefenses},
                {StatisticType.DefencesOfCities, Language.Stronghold_Statistics_Defense_Screen.TotalDefensesCityOfPlayer},
                {StatisticType.SuccessfulDefencesOfCities, Language.Stronghold_Statistics_Defense_Screen.SuccessfulDefensesCityOfPlayer},
                {StatisticType.UnsuccessfulDefencesOfCities, Language.Stronghold_Statistics_Defense_Screen.UnsuccessfulDefensesCityOfPlayer},
                {StatisticType.DefencesOfResourceLocations, Language.Stronghold_Statistics_Defense_Screen.TotalDefensesOfResourceLocations},
                {StatisticType.SuccessfulDefencesOfResourceLocations, Language.Stronghold_Statistics_Defense_Screen.SuccessfulDefensesOfResourceLocations},
                {StatisticType.UnsuccessfulDefencesOfResourceLocations, Language.Stronghold_Statistics_Defense_Screen.UnsuccessfulDefensesOfResourceLocations}
            };
        _statisticTypesReinforce = new Dictionary<StatisticType, string>
            {
                {StatisticType.ReinforcementsLost, Language.Stronghold_Statistics_Reinforcements_Screen.LostForcesInReinforcements},
                {StatisticType.ReinforcementsKilled, Language.Stronghold_Statistics_Reinforcements_Screen.KilledEnemyForcesByYourReinforcements},
                {StatisticType.ReinforcementsSend, Language.Stronghold_Statistics_Reinforcements_Screen.SentReinforcements},
                {StatisticType.ReinforcementsReceived, Language.Stronghold_Statistics_Reinforcements_Screen.ReceivedReinforcements},
                {StatisticType.ReinforcementsBattles, Language.Stronghold_Statistics_Reinforcements_Screen.BattlesOfYourReinforcements},
                {StatisticType.ReinforcementsWin, Language.Stronghold_Statistics_Reinforcements_Screen.WinsOfYourReinforcements},
                {StatisticType.ReinforcementsLoss, Language.Stronghold_Statistics_Reinforcements_Screen.DefeatsOfYourReinforcements},
            };

        // Hero statistics reuse captions from the Common, Attack, Defence and Espionage screens,
        // so one caption can label different statistics on different tabs.
        _statisticTypesHero = new Dictionary<StatisticType, string>
            {
                { StatisticType.HeroKilledEnemyForces,  Language.Stronghold_Statistics_Common_Screen.DestroyedEnemyForces},
                { StatisticType.HeroLostForces, Language.Stronghold_Statistics_Common_Screen.LostForces},
                { StatisticType.HeroKilledInfantrymen, Language.Stronghold_Statistics_Common_Screen.DestroyedOfEnemyInfantrymen},
                { StatisticType.HeroLostInfantrymen, Language.Stronghold_Statistics_Common_Screen.LostInfantrymen},
                { StatisticType.HeroKilledMarksmen, Language.Stronghold_Statistics_Common_Screen.DestroyedOfEnemyMarksmen},
                { StatisticType.HeroLostMarksmen, Language.Stronghold_Statistics_Common_Screen.LostMarksmen},
                { StatisticType.HeroKilledCavalry, Language.Stronghold_Statistics_Common_Screen.DestroyedOfEnemyCavalry},
                { StatisticType.HeroLostCavalry, Language.Stronghold_Statistics_Common_Screen.LostCavalry},
                { StatisticType.HeroKilledKillers, Language.Stronghold_Statistics_Common_Screen.DestroyedOfEnemyKillers},
                { StatisticType.HeroLostKillers, Language.Stronghold_Statistics_Common_Screen.LostKillers},
                { StatisticType.HeroKilledSiege, Language.Stronghold_Statistics_Common_Screen.DestroyedOfEnemySiege},
                { StatisticType.HeroLostSiege, Language.Stronghold_Statistics_Common_Screen.LostSiege},
                { StatisticType.HeroKilledSpies, Language.Stronghold_Statistics_Common_Screen.DestroyedOfEnemySpies},
                { StatisticType.HeroLostSpies, Language.Stronghold_Statistics_Common_Screen.LostSpies},
                { StatisticType.HeroDistance, Language.Stronghold_Statistics_Common_Screen.DistanceTraveledByArmyKm},
                { StatisticType.HeroBattles, Language.Stronghold_Statistics_Common_Screen.TotalBattles},
                { StatisticType.HeroWins, Language.Stronghold_Statistics_Common_Screen.Wins},
                { StatisticType.HeroDefeats, Language.Stronghold_Statistics_Common_Screen.Defeats},
                { StatisticType.HeroAttacks, Language.Stronghold_Statistics_Common_Screen.TotalAttacks},
                { StatisticType.HeroSuccessfulAttacks, Language.Stronghold_Statistics_Common_Screen.SuccessfulAttacks},
                { StatisticType.HeroUnsuccessfulAttacks, Language.Stronghold_Statistics_Common_Screen.UnsuccessfulAttacks},
                { StatisticType.HeroDefences, Language.Stronghold_Statistics_Defense_Screen.TotalDefenses},
                { StatisticType.HeroSuccessfulDefences, Language.Stronghold_Statistics_Defense_Screen.SuccessfulDefenses},
                { StatisticType.HeroUnsuccessfulDefences, Language.Stronghold_Statistics_Defense_Screen.UnsuccessfulDefenses},
                { StatisticType.HeroAttacksOnCities, Language.Stronghold_Statistics_Attack_Screen.TotalAttacksOnCitiesMade},
                { StatisticType.HeroSuccessfulAttacksOnCities, Language.Stronghold_Statistics_Attack_Screen.SuccessfulAttacksOnCities},
                { StatisticType.HeroUnsuccessfulAttacksOnCities, Language.Stronghold_Statistics_Attack_Screen.UnsuccessfulAttacksOnCities},
                { StatisticType.HeroDefencesOfCities, Language.Stronghold_Statistics_Defense_Screen.TotalDefensesCityOfPlayer},
                { StatisticType.HeroSuccessfulDefencesOfCities, Language.Stronghold_Statistics_Defense_Screen.SuccessfulDefensesCityOfPlayer},
                { StatisticType.HeroUnsuccessfulDefencesOfCities, Language.Stronghold_Statistics_Defense_Screen.UnsuccessfulDefensesCityOfPlayer},
                { StatisticType.HeroAttacksOnResourceLocations, Language.Stronghold_Statistics_Attack_Screen.TotalAttacksMadeOnResourseLocations},
                { StatisticType.HeroSuccessfulAttacksOnResourceLocations, Language.Stronghold_Statistics_Attack_Screen.SuccessfulAttacksOnResourceLocations},
                { StatisticType.HeroUnsuccessfulAttacksOnResourceLocations, Language.Stronghold_Statistics_Attack_Screen.UnsuccessfulAttacksOnResourceLocations},
                { StatisticType.HeroDefencesResourceLocations, Language.Stronghold_Statistics_Defense_Screen.TotalDefensesOfResourceLocations},
                { StatisticType.HeroSuccessfulDefencesOfResourceLocation, Language.Stronghold_Statistics_Defense_Screen.SuccessfulDefensesOfResourceLocations},
                { StatisticType.HeroUnsuccessfulDefencesOfResourceLocation, Language.Stronghold_Statistics_Defense_Screen.UnsuccessfulDefensesOfResourceLocations},
                { StatisticType.HeroEspionages, Language.Stronghold_Statistics_Espionage_Screen.TotalEspionages},
                { StatisticType.HeroSuccessfulEspionages, Language.Stronghold_Statistics_Espionage_Screen.SuccessfulEspionages},
                { StatisticType.HeroUnsuccessfulEspionages, Language.Stronghold_Statistics_Espionage_Screen.UnsuccessfulEspionages},
                { StatisticType.HeroDefencesAgainstEspionage, Language.Stronghold_Statistics_Espionage_Screen.SuccessfulDefensesAgainstEnemyEspionage},
                { StatisticType.HeroSuccessfulDefencesAgainstEnemyEspionage, Language.Stronghold_Statistics_Espionage_Screen.UnsuccessfulDefensesAgainstEnemyEspionage}
            };

        _statisticTypesSpy = new Dictionary<StatisticType, string>
            {
                {StatisticType.SpyEspionages, Language.Stronghold_Statistics_Espionage_Screen.TotalEspionages},
                {StatisticType.SpySuccessfulEspionages, Language.Stronghold_Statistics_Espionage_Screen.SuccessfulEspionages},
                {StatisticType.SpyUnsuccessfulEspionages, Language.Stronghold_Statistics_Espionage_Screen.UnsuccessfulEspionages},
                {StatisticType.SpyKilled, Language.Stronghold_Statistics_Espionage_Screen.SpiesOfEnemyKilled},
                {StatisticType.SpyLost, Language.Stronghold_Statistics_Espionage_Screen.SpiesLost},
                {StatisticType.SpyDefencesAgainstEspionage, Language.Stronghold_Statistics_Espionage_Screen.SuccessfulDefensesAgainstEnemyEspionage},
                {StatisticType.SpyUnsuccessfulDefencesAgainstEspionage, Language.Stronghold_Statistics_Espionage_Screen.UnsuccessfulDefensesAgainstEnemyEspionage}
            };

        IsFlexibleHeight = IsFlexibleWidth = true;
    }

    /// <summary>
    /// Removes the HeroXpChanged subscription made in CreateControls before the base cleanup runs,
    /// so XP changes stop triggering redraws of this control.
    /// </summary>
    public override void Clean()
    {
        CoreBase.Game.HeroManager.HeroXpChanged -= HeroChangedHandler;

        base.Clean();
    }

    /// <summary>
    /// Creates the single Scroll that every fill method writes into and starts listening for hero
    /// XP changes. _scroll must exist before ShowStatistics or the handler runs, since filling
    /// starts by clearing it.
    /// </summary>
    protected override void CreateControls()
    {
        _scroll = new Scroll();
        CoreBase.Game.HeroManager.HeroXpChanged += HeroChangedHandler;
        AddChild(_scroll);
    }

    /// <summary>
    /// Redraws the stored tab from the stored snapshot. Level and experience are read live from the
    /// current city's hero, but statistic values and skill levels still come from _userStatistics,
    /// so on a refresh only the live rows can change. It needs ShowStatistics to have stored a
    /// snapshot first, because filling reads _userStatistics without a null check.
    /// </summary>
    private void HeroChangedHandler()
    {
        FillWarStatistics(_warType);
    }

    //Methods
    public void ShowStatistics(WarStatisticsType warType, Data.UserStatistic userStatistic)
    {
        // Both arguments are stored before filling so that a later XP change can rebuild exactly
        // this view.
        _warType = warType;
        _userStatistics = userStatistic;
        FillWarStatistics(warType);
    }
    /// <summary>
    /// Rebuilds the scroll for one tab: clears old rows, picks the caption table, prepends hero
    /// rows for the Hero tab, then adds a value row and, where the ratio table has an entry, a
    /// ratio row for each statistic.
    /// </summary>
    private void FillWarStatistics(WarStatisticsType warType)
    {
        // Clearing first keeps repeated calls, such as XP-driven refreshes, from stacking
        // duplicate rows.
        _scroll.CleanChilds();

        // Starts empty, so a warType outside the six handled cases produces no statistic rows,
        // only the final Update.
        var statisticTypes = new Dictionary<StatisticType, string>();

        // The chosen table is the shared field itself; the loop below only reads it, so the tables
        // stay unchanged between calls.
        switch (warType)
        {
            case WarStatisticsType.Common:
                statisticTypes = _statisticTypesCommon;
                break;
            case WarStatisticsType.Attack:
                statisticTypes = _statisticTypesAttack;
                break;
            case WarStatisticsType.Defence:
                statisticTypes = _statisticTypesDefence;
                break;
            case WarStatisticsType.Spy:
                statisticTypes = _statisticTypesSpy;
                break;
            case WarStatisticsType.Reinforce:
                statisticTypes = _statisticTypesReinforce;
                break;
            case WarStatisticsType.Hero:
                statisticTypes = _statisticTypesHero;
                break;
        }
        // Hero rows for level, XP and skills are added before the statistic loop so they sit at
        // the top of the Hero tab.
        if (warType == WarStatisticsType.Hero)
        {
            FillHeroBonusesStatistics();
        }
        double value;

        foreach (var type in statisticTypes)
        {
            // A statistic absent from the snapshot leaves value at 0, so every table entry gets a
            // row even when the snapshot has no number for it.
            _userStatistics.Statistics.TryGetValue(type.Key, out value);
            _scroll.AddChild(CreateItem(0,
                type.Value,
                Helper.FormatNumberWithSeparator(value)));
            // A spacer of 5 follows every row, including ratio and hero rows, so the list keeps
            // even gaps.
            _scroll.AddChild(new VBorderSpacingControl(5));
            // Asks whether this statistic is the divisor of some ratio; if so, the ratio row is
            // placed directly below its row.
            var ratio = CheckForRatio(type.Key);
            // A key of 0 is the no-match marker returned by CheckForRatio.
            if (ratio.Key != 0)
            {
                double firstValue;

                // firstValue is the dividend taken from the ratio entry's inner key; secondValue
                // below is the divisor, which is the statistic just shown.
                _userStatistics.Statistics.TryGetValue(ratio.Value.Key, out firstValue);
                double secondValue;

                _userStatistics.Statistics.TryGetValue(ratio.Key, out secondValue);
                // Shows the quotient rounded to two decimals, or a dash when either number is 0,
                // negative or missing, which also keeps the division away from zero. Example: 150
                // kills and 40 losses give 3.75; 7 wins and 3 defeats give 2.33; 0 kills and 40
                // losses give a dash.
                _scroll.AddChild(CreateItem(
                    0,
                    ratio.Value.Value,
                    firstValue > 0 && secondValue > 0
                        ? Helper.FormatNumberWithSeparator((float)Math.Round(firstValue/secondValue, 2))
                        : "-"
                    ));
                _scroll.AddChild(new VBorderSpacingControl(5));
            }
        }
        // One Update after all rows are added refreshes the scroll; on the Hero tab
        // FillHeroBonusesStatistics has already updated once mid-way.
        _scroll.Update();
    }

    /// <summary>
    /// Scans the ratio table entry by entry and returns the entry whose key matches. If none does,
    /// it returns a pair whose key and inner key are 0 and whose caption is empty, the marker
    /// FillWarStatistics checks for.
    /// </summary>
    private KeyValuePair<StatisticType, KeyValuePair<StatisticType, string>> CheckForRatio(StatisticType key)
    {
        foreach (var ratio in _ratiosDictionary)
        {
            if (ratio.Key == key)
            {
                return ratio;
            }
        }
        return new KeyValuePair<StatisticType, KeyValuePair<StatisticType, string>>(0, new KeyValuePair<StatisticType, string>(0, string.Empty));
    }

    /// <summary>
    /// Adds rows for the hero's level, experience and each skill in the snapshot. Level and XP come
    /// from the current city's hero at call time, while the skill list comes from the stored
    /// snapshot.
    /// </summary>
    private void FillHeroBonusesStatistics()
    {
        _scroll.AddChild(CreateItem(0,
            Language.Stronghold_Statistics_AnyResourse_Screen.Level,
            Helper.FormatNumberWithSeparator(CoreBase.Game.User.CurrentCity.Hero.Level)));
        _scroll.AddChild(new VBorderSpacingControl(5));
        _scroll.AddChild(CreateItem(0,
            Language.Common.Experience,
            Helper.FormatNumberWithSeparator(CoreBase.Game.User.CurrentCity.Hero.Xp)));
        _scroll.AddChild(new VBorderSpacingControl(5));
        // Each skill pairs a skill id (Key) with a level (Value). The level selects an entry in
        // that skill's Levels, and the entry's Value is shown as a percentage.
        foreach (var skill in _userStatistics.Hero.Skills)
        {
            DictionaryInfo.HeroSkill infoSkill;
            // The TryGetValue result is not checked before infoSkill is used, so each skill id in
            // the snapshot is expected to exist in the game dictionary; the name lookup below
            // likewise expects a name for that id.
            CoreBase.Game.Dictionary.HeroSkills.TryGetValue(skill.Key, out infoSkill);

            // The skill name fills the SkillN caption through string.Format, and a percent sign is
            // appended after the number is formatted.
            _scroll.AddChild(CreateItem(0,
                string.Format(Language.Stronghold_Statistics_Common_Screen.SkillN, Language.Hero_Skills.Name[skill.Key]),
                Helper.FormatNumberWithSeparator(infoSkill.Levels[skill.Value].Value) + "%"));
            _scroll.AddChild(new VBorderSpacingControl(5));
        }

        // Refreshes the scroll after the hero rows; FillWarStatistics then appends the statistic
        // rows and updates again.
        _scroll.Update();
    }

    /// <summary>
    /// Every row in this control is built here, with the type argument, an empty level by default
    /// and false as the last constructor argument; callers here always pass 0 as the type.
    /// </summary>
    private DetailTownStatisticsItem CreateItem(int type, string caption, string value, string level = "")
    {
        return new DetailTownStatisticsItem(type, caption, value, level, false);
    }

    //Enums
    public enum WarStatisticsType
    {
        /// <summary>
        /// Each value selects one caption table in FillWarStatistics; Common is also the value
        /// _warType holds before ShowStatistics runs.
        /// </summary>
        Common,
        Attack,
        Defence,
        Spy,
        Reinforce,
        /// <summary>
        /// The only tab that also adds level, experience and skill rows above its statistic rows.
        /// </summary>
        Hero
    }
}
