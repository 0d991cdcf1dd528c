/*
 * Builds the troops page of the castle statistics panel as three captioned sections (offense,
 * defense, health), each a long run of groups whose rows are bonuses gathered through
 * UserCityStatisticHelper. FillStatistics lays out the whole page in one pass, and the overridden
 * CreateGroup attaches each new group to whatever caption _currentCaption holds at that moment, so
 * call order alone decides which section a group belongs to. The private Create...Statistics
 * methods build summary groups by adding each bonus source to a running total and writing the
 * total into the group's head. Filter and Effects build exact-match predicates over battle
 * effects.
 */
using System;
using System.Collections.Generic;

using Assets.Core.Scripts.NGUIScripts.Dynamic.Controls.BuildingPanel.Castle.Statistics.Values;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;

namespace Assets.Core.Scripts.NGUIScripts.Dynamic.Controls.BuildingPanel.Castle.Statistics
{
    /// <summary>
    /// Statistics tab for troop offense, defense and health, filled from a UserCityStatisticHelper.
    /// Its state is rebuilt on each FillStatistics call, and the caption currently being filled is
    /// the only state that carries between calls to CreateGroup.
    /// </summary>
    public class UnitsMilitaryDetailStatistics : StatisticDetails<UserCityStatisticHelper>
    {
        #region Объявление переменных

        /// <summary>
        /// Caption that newly created groups are attached to. FillStatistics sets it before each
        /// section and clears it at the end. While it is null, CreateGroup still adds groups to the
        /// scroll but attaches them to no caption.
        /// </summary>
        private DetailTownStatisticsGroupsCaption _currentCaption;

        #endregion
        #region Поля
        
        /// <summary>
        /// Row titles for the per-type offense groups. The index order is melee, ranged, cavalry,
        /// killer, siege, scout, and FillStatistics reads the entries by position in that order.
        /// Reordering this array without reordering those reads would put the wrong title over a
        /// type's bonuses. The field is protected and not readonly, so a derived class can replace
        /// the texts.
        /// </summary>
        protected string[] _textsForDamage = 
        {
            Language.NewStrongholdStatistics.MeleeOffense, 
            Language.NewStrongholdStatistics.RangedOffense,
            Language.NewStrongholdStatistics.CavalryOffense,
            Language.NewStrongholdStatistics.KillerOffense,
            Language.NewStrongholdStatistics.SiegeOffense,
            Language.NewStrongholdStatistics.ScoutOffense
        };

        /// <summary>
        /// Row titles for the per-type defense groups, in the same index order as _textsForDamage:
        /// melee, ranged, cavalry, killer, siege, scout. FillStatistics reads index 0 through 5 in
        /// that order for the type-level defense rows.
        /// </summary>
        protected string[] _textsForDefence = 
        {
            Language.NewStrongholdStatistics.MeleeDefense, 
            Language.NewStrongholdStatistics.RangedDefense,
            Language.NewStrongholdStatistics.CavalryDefense,
            Language.NewStrongholdStatistics.KillerDefense,
            Language.NewStrongholdStatistics.SiegeDefense,
            Language.NewStrongholdStatistics.ScoutDefense
        };

        /// <summary>
        /// Row titles for the per-type health groups, in the same index order as the other two
        /// arrays. Each entry heads a type-level health row that is followed directly by that
        /// type's Tier6 row.
        /// </summary>
        protected string[] _textsForHealth = 
        {
            Language.NewStrongholdStatistics.MeleeHealth, 
            Language.NewStrongholdStatistics.RangeHealth,
            Language.NewStrongholdStatistics.CavalryHealth,
            Language.NewStrongholdStatistics.KillerHealth,
            Language.NewStrongholdStatistics.SiegeHealth,
            Language.NewStrongholdStatistics.ScoutHealth
        };

        #endregion
        #region Заполнение статистики

        /// <summary>
        /// Fills the page top to bottom in one pass. For each section it adds a caption and stores
        /// it in _currentCaption, then creates that section's groups, which CreateGroup attaches to
        /// the stored caption. After the last section it clears the caption, adds a closing spacer,
        /// and refreshes visibility and layout. Each group is either a summary built by a private
        /// Create...Statistics method or a row filled by helper.FillGroup from the sources listed
        /// in its call.
        /// </summary>
        public override void FillStatistics(UserCityStatisticHelper helper)
        {
            // Runs the base fill before anything is added to Scroll, so the base class's work
            // comes first.
            base.FillStatistics(helper);

            // Capacity 3 matches the three captions added below: attack, defense and health. The
            // list is kept only so that every caption can have UpdateVisible called on it once all
            // groups exist.
            var captions = new List<DetailTownStatisticsGroupsCaption>(3);
            // The assignment inside Add stores the same caption instance in both the list and
            // _currentCaption. Every CreateGroup call from here until the next caption is added
            // therefore attaches to the attack caption. The caption text comes from the virtual
            // GetAttackCaptionText, so a derived class can rename this section only.
            captions.Add(_currentCaption = Scroll.AddChild<DetailTownStatisticsGroupsCaption>(IoCSetup.Resolve<DetailTownStatisticsGroupsCaption>(GetAttackCaptionText())));

            // The general offense summary must be created right after its caption so that it
            // appears first in the section. Its head value is the sum of every global offense
            // source.
            CreateAttackStatistics(helper);
            // Per-tier offense rows for tiers 1 to 5, each pairing a tier research with tier-only
            // battle effects. Effects with only unitTier set match effects whose unit type and
            // every other field are still at their default. Effects tied to a specific unit type
            // are therefore left out here and counted in the per-type tier rows further down, so
            // no effect is shown in both.
            helper.FillGroup(CreateGroup(), Language.NewStrongholdStatistics.WarriorsOffense_Tier1, ResearchType.WarriorsOffense_Tier1, Effects(EffectBonusType.Offense, unitTier: UnitTier.Tier1));
            helper.FillGroup(CreateGroup(), Language.NewStrongholdStatistics.WarriorsOffense_Tier2, ResearchType.WarriorsOffense_Tier2, Effects(EffectBonusType.Offense, unitTier: UnitTier.Tier2));
            helper.FillGroup(CreateGroup(), Language.NewStrongholdStatistics.WarriorsOffense_Tier3, ResearchType.WarriorsOffense_Tier3, Effects(EffectBonusType.Offense, unitTier: UnitTier.Tier3));
            helper.FillGroup(CreateGroup(), Language.NewStrongholdStatistics.WarriorsOffense_Tier4, ResearchType.WarriorsOffense_Tier4, Effects(EffectBonusType.Offense, unitTier: UnitTier.Tier4));
            helper.FillGroup(CreateGroup(), Language.NewStrongholdStatistics.WarriorsOffense_Tier5, ResearchType.WarriorsOffense_Tier5, Effects(EffectBonusType.Offense, unitTier: UnitTier.Tier5));
            
            // Offense while defending (DefenderWall side), then offense on the march
            // (AttackerMarch side). The two groups follow the global summary and the tier rows.
            CreateCastleTroopsAttackStatistics(helper);
            CreateMarchTroopsAttackStatistics(helper);

            // Offense during the onslaught march. It uses the FillGroup overload that takes the
            // display format and a false flag explicitly, and builds its EffectValues directly
            // instead of through Effects. This is needed because Effects always leaves marchType
            // at its default, which would match only effects with an empty MarchTypes list. Here
            // the filter matches effects on the AttackerMarch side whose MarchTypes contains
            // AssaultCreator.
            helper.FillGroup(CreateGroup(), Language.NewStrongholdStatistics.TroopOffenseInOnslaught, ValueInfo.PersentPositiveWithSign, false, HeroSkillsType.TroopOffenseInOnslaught_HeroSkill, new EffectValues<DictionaryInfo.BattleEffect>(EffectBonusType.Offense, Filter(BattlePartySide.AttackerMarch, marchType: MarchType.AssaultCreator), true, StatisicEffectCategories.All));
            // Offense summaries for DeckOfTheSunChariot locations, first for the DefenderWall side
            // and then for the AttackerMarch side.
            CreateWonderAndAllianceCityDamageInDefenseStatistics(helper);
            CreateWonderAndAllianceCityDamageInAttackStatistics(helper);

            // Type-level melee offense row. It draws on two archetype researches, an alliance
            // research, a hero skill, armor, a city skin, melee-only battle effects, and two
            // dignity boosts. The first dignity boost is flagged true and the _Increase one false,
            // matching how the summary methods pass false for _Increase dignity values. The
            // effects filter sets unitType but leaves the tier at its default, so tier-specific
            // melee effects fall to the rows below.
            helper.FillGroup(CreateGroup(), _textsForDamage[0], ResearchType.MeleeOffence_Archetype, ResearchType.MeleeOffence_Archetype2, AllianceResearchType.OffenseJavelinSubstituteMeleeTroops, HeroSkillsType.OffenseOfMeleeTroops_HeroSkill, CharacterType.OffenseMeleeTroopInWarBow, new CitySkinValue(BoostType.MeleeTroopsOffenceBonus_CitySkin, true), Effects(EffectBonusType.Offense, unitType: UnitType.MeleeTroops), new DignityValue(BoostType.OffenceMeleeTroopDignitySkill, true), new DignityValue(BoostType.OffenceMeleeTroopDignitySkill_Increase, false));
            // Melee offense tiers 1 to 5 show only battle effects that match both the melee type
            // and that exact tier. For example, an effect with UnitType.MeleeTroops and
            // UnitTier.Tier3 appears only in the Tier3 row, not in the type-level row above or in
            // the tier-only row in the global block.
            helper.FillGroup(CreateGroup(), Language.NewStrongholdStatistics.Offense_Melee_Tier1, Effects(EffectBonusType.Offense, unitTier: UnitTier.Tier1, unitType: UnitType.MeleeTroops));
            helper.FillGroup(CreateGroup(), Language.NewStrongholdStatistics.Offense_Melee_Tier2, Effects(EffectBonusType.Offense, unitTier: UnitTier.Tier2, unitType: UnitType.MeleeTroops));
            helper.FillGroup(CreateGroup(), Language.NewStrongholdStatistics.Offense_Melee_Tier3, Effects(EffectBonusType.Offense, unitTier: UnitTier.Tier3, unitType: UnitType.MeleeTroops));
            helper.FillGroup(CreateGroup(), Language.NewStrongholdStatistics.Offense_Melee_Tier4, Effects(EffectBonusType.Offense, unitTier: UnitTier.Tier4, unitType: UnitType.MeleeTroops));
            helper.FillGroup(CreateGroup(), Language.NewStrongholdStatistics.Offense_Melee_Tier5, Effects(EffectBonusType.Offense, unitTier: UnitTier.Tier5, unitType: UnitType.MeleeTroops));
            // Unlike tiers 1 to 5, the Tier6 row also includes a tier-specific research. The
            // ranged, cavalry, killer, siege and scout blocks all follow this same pattern.
            helper.FillGroup(CreateGroup(), Language.NewStrongholdStatistics.Offense_Melee_Tier6, ResearchType.MeleeOffence_Tier6, Effects(EffectBonusType.Offense, unitTier: UnitTier.Tier6, unitType: UnitType.MeleeTroops));

            // Ranged offense block, built the same way as the melee block: one type-level row with
            // research, alliance research, hero skill, armor, city skin, effects and dignity, then
            // six tier rows.
            helper.FillGroup(CreateGroup(), _textsForDamage[1], ResearchType.ArchersOffence_Archetype, ResearchType.ArchersOffence_Archetype2, AllianceResearchType.OffenseSpearSubstituteShieldTroops, HeroSkillsType.OfffenseOfRangedTroops_HeroSkill, CharacterType.OffenseRangedTroopInMercenaryLeather, new CitySkinValue(BoostType.RangedTroopsOffenceBonus_CitySkin, true), Effects(EffectBonusType.Offense, unitType: UnitType.RangedTroops), new DignityValue(BoostType.OffenceRangedTroopDignitySkill, true), new DignityValue(BoostType.OffenceRangedTroopDignitySkill_Increase, false));
            helper.FillGroup(CreateGroup(), Language.NewStrongholdStatistics.Offense_Ranger_Tier1, Effects(EffectBonusType.Offense, unitTier: UnitTier.Tier1, unitType: UnitType.RangedTroops));
            helper.FillGroup(CreateGroup(), Language.NewStrongholdStatistics.Offense_Ranger_Tier2, Effects(EffectBonusType.Offense, unitTier: UnitTier.Tier2, unitType: UnitType.RangedTroops));
            helper.FillGroup(CreateGroup(), Language.NewStrongholdStatistics.Offense_Ranger_Tier3, Effects(EffectBonusType.Offense, unitTier: UnitTier.Tier3, unitType: UnitType.RangedTroops));
            helper.FillGroup(CreateGroup(), Language.NewStrongholdStatistics.Offense_Ranger_Tier4, Effects(EffectBonusType.Offense, unitTier: UnitTier.Tier4, unitType: UnitType.RangedTroops));
            helper.FillGroup(CreateGroup(), Language.NewStrongholdStatistics.Offense_Ranger_Tier5, Effects(EffectBonusType.Offense, unitTier: UnitTier.Tier5, unitType: UnitType.RangedTroops));
            helper.FillGroup(CreateGroup(), Language.NewStrongholdStatistics.Offense_Ranger_Tier6, ResearchType.ArchersOffence_Tier6, Effects(EffectBonusType.Offense, unitTier: UnitTier.Tier6, unitType: UnitType.RangedTroops));

            // Cavalry offense block, with the same structure as the melee and ranged blocks.
            helper.FillGroup(CreateGroup(), _textsForDamage[2], ResearchType.HorseOffence_Archetype, ResearchType.HorseOffence_Archetype2, AllianceResearchType.OffensePoisonedCickleSubstituteCavalry, HeroSkillsType.OffenseOfCavalry_HeroSkill, CharacterType.OffenseCavalryOutBossIron, new CitySkinValue(BoostType.HorsemanOffenceBonus_CitySkin, true), Effects(EffectBonusType.Offense, unitType: UnitType.CavalryTroops), new DignityValue(BoostType.OffenceHorseDignitySkill, true), new DignityValue(BoostType.OffenceHorseDignitySkill_Increase, false));
            helper.FillGroup(CreateGroup(), Language.NewStrongholdStatistics.Offense_Cavalry_Tier1, Effects(EffectBonusType.Offense, unitTier: UnitTier.Tier1, unitType: UnitType.CavalryTroops));
            helper.FillGroup(CreateGroup(), Language.NewStrongholdStatistics.Offense_Cavalry_Tier2, Effects(EffectBonusType.Offense, unitTier: UnitTier.Tier2, unitType: UnitType.CavalryTroops));
            helper.FillGroup(CreateGroup(), Language.NewStrongholdStatistics.Offense_Cavalry_Tier3, Effects(EffectBonusType.Offense, unitTier: UnitTier.Tier3, unitType: UnitType.CavalryTroops));
            helper.FillGroup(CreateGroup(), Language.NewStrongholdStatistics.Offense_Cavalry_Tier4, Effects(EffectBonusType.Offense, unitTier: UnitTier.Tier4, unitType: UnitType.CavalryTroops));
            helper.FillGroup(CreateGroup(), Language.NewStrongholdStatistics.Offense_Cavalry_Tier5, Effects(EffectBonusType.Offense, unitTier: UnitTier.Tier5, unitType: UnitType.CavalryTroops));
            helper.FillGroup(CreateGroup(), Language.NewStrongholdStatistics.Offense_Cavalry_Tier6, ResearchType.HorseOffence_Tier6, Effects(EffectBonusType.Offense, unitTier: UnitTier.Tier6, unitType: UnitType.CavalryTroops));
            
            // Killer offense block. The title comes from index 3 of _textsForDamage, which is the
            // killer entry.
            helper.FillGroup(CreateGroup(), _textsForDamage[3], ResearchType.TrabuchetOffence_Archetype, ResearchType.TrabuchetOffence_Archetype2, AllianceResearchType.OffenseDuskLevinArrowSubstituteKillers, HeroSkillsType.OffenseOfKiller_HeroSkill, CharacterType.OffenseKillerTroop, new CitySkinValue(BoostType.KillerTroopsOffenceBonus_CitySkin, true), Effects(EffectBonusType.Offense, unitType: UnitType.KillerTroops), new DignityValue(BoostType.OffenceKillerDignitySkill, true), new DignityValue(BoostType.OffenceKillerDignitySkill_Increase, false));
            helper.FillGroup(CreateGroup(), Language.NewStrongholdStatistics.Offense_Killer_Tier1, Effects(EffectBonusType.Offense, unitTier: UnitTier.Tier1, unitType: UnitType.KillerTroops));
            helper.FillGroup(CreateGroup(), Language.NewStrongholdStatistics.Offense_Killer_Tier2, Effects(EffectBonusType.Offense, unitTier: UnitTier.Tier2, unitType: UnitType.KillerTroops));
            helper.FillGroup(CreateGroup(), Language.NewStrongholdStatistics.Offense_Killer_Tier3, Effects(EffectBonusType.Offense, unitTier: UnitTier.Tier3, unitType: UnitType.KillerTroops));
            helper.FillGroup(CreateGroup(), Language.NewStrongholdStatistics.Offense_Killer_Tier4, Effects(EffectBonusType.Offense, unitTier: UnitTier.Tier4, unitType: UnitType.KillerTroops));
            helper.FillGroup(CreateGroup(), Language.NewStrongholdStatistics.Offense_Killer_Tier5, Effects(EffectBonusType.Offense, unitTier: UnitTier.Tier5, unitType: UnitType.KillerTroops));
            helper.FillGroup(CreateGroup(), Language.NewStrongholdStatistics.Offense_Killer_Tier6, ResearchType.TrabuchetOffence_Tier6, Effects(EffectBonusType.Offense, unitTier: UnitTier.Tier6, unitType: UnitType.KillerTroops));

            // Siege offense block. The title comes from index 4 of _textsForDamage, which is the
            // siege entry.
            helper.FillGroup(CreateGroup(), _textsForDamage[4], ResearchType.CatapultOffence_Archetype, ResearchType.CatapultOffence_Archetype2, AllianceResearchType.OffenseBallistaSubstituteSiege, HeroSkillsType.OffenseOfSiege_HeroSkill, CharacterType.OffenseSiegeTroop, new CitySkinValue(BoostType.SiegeTroopsOffenceBonus_CitySkin, true), Effects(EffectBonusType.Offense, unitType: UnitType.SiegeTroops), new DignityValue(BoostType.OffenceSiegeDignitySkill, true), new DignityValue(BoostType.OffenceSiegeDignitySkill_Increase, false));
            helper.FillGroup(CreateGroup(), Language.NewStrongholdStatistics.Offense_Siege_Tier1, Effects(EffectBonusType.Offense, unitTier: UnitTier.Tier1, unitType: UnitType.SiegeTroops));
            helper.FillGroup(CreateGroup(), Language.NewStrongholdStatistics.Offense_Siege_Tier2, Effects(EffectBonusType.Offense, unitTier: UnitTier.Tier2, unitType: UnitType.SiegeTroops));
            helper.FillGroup(CreateGroup(), Language.NewStrongholdStatistics.Offense_Siege_Tier3, Effects(EffectBonusType.Offense, unitTier: UnitTier.Tier3, unitType: UnitType.SiegeTroops));
            helper.FillGroup(CreateGroup(), Language.NewStrongholdStatistics.Offense_Siege_Tier4, Effects(EffectBonusType.Offense, unitTier: UnitTier.Tier4, unitType: UnitType.SiegeTroops));
            helper.FillGroup(CreateGroup(), Language.NewStrongholdStatistics.Offense_Siege_Tier5, Effects(EffectBonusType.Offense, unitTier: UnitTier.Tier5, unitType: UnitType.SiegeTroops));
            helper.FillGroup(CreateGroup(), Language.NewStrongholdStatistics.Offense_Siege_Tier6, ResearchType.CatapultOffence_Tier6, Effects(EffectBonusType.Offense, unitTier: UnitTier.Tier6, unitType: UnitType.SiegeTroops));

            // Scout offense block. Its type-level row takes three research values (two Tracker
            // archetypes and one Band archetype), where the other types take two.
            helper.FillGroup(CreateGroup(), _textsForDamage[5], ResearchType.TrackerOffence_Archetype, ResearchType.BandOffence_Archetype, ResearchType.TrackerOffence_Archetype2, AllianceResearchType.OffenseOfScoutingParty, HeroSkillsType.OffenseOfVanguard_HeroSkill, CharacterType.OffenseScoutTroop, new CitySkinValue(BoostType.ScoutTroopsOffenceBonus_CitySkin, true), Effects(EffectBonusType.Offense, unitType: UnitType.ScoutTroops), new DignityValue(BoostType.OffenceScoutDignitySkill, true), new DignityValue(BoostType.OffenceScoutDignitySkill_Increase, false));
            helper.FillGroup(CreateGroup(), Language.NewStrongholdStatistics.Offense_Scout_Tier1, Effects(EffectBonusType.Offense, unitTier: UnitTier.Tier1, unitType: UnitType.ScoutTroops));
            helper.FillGroup(CreateGroup(), Language.NewStrongholdStatistics.Offense_Scout_Tier2, Effects(EffectBonusType.Offense, unitTier: UnitTier.Tier2, unitType: UnitType.ScoutTroops));
            helper.FillGroup(CreateGroup(), Language.NewStrongholdStatistics.Offense_Scout_Tier3, Effects(EffectBonusType.Offense, unitTier: UnitTier.Tier3, unitType: UnitType.ScoutTroops));
            helper.FillGroup(CreateGroup(), Language.NewStrongholdStatistics.Offense_Scout_Tier4, Effects(EffectBonusType.Offense, unitTier: UnitTier.Tier4, unitType: UnitType.ScoutTroops));
            helper.FillGroup(CreateGroup(), Language.NewStrongholdStatistics.Offense_Scout_Tier5, Effects(EffectBonusType.Offense, unitTier: UnitTier.Tier5, unitType: UnitType.ScoutTroops));
            helper.FillGroup(CreateGroup(), Language.NewStrongholdStatistics.Offense_Scout_Tier6, ResearchType.TrackerOffence_Tier6, Effects(EffectBonusType.Offense, unitTier: UnitTier.Tier6, unitType: UnitType.ScoutTroops));

            // Offense against each opposing unit type, in the order melee, ranged, cavalry, siege,
            // killer. The enemy-offense reduction group follows them and closes the attack
            // section.
            CreateAttackAllAgainstMeleeStatistics(helper);
            CreateAttackAllAgainstArcherStatistics(helper);
            CreateAttackAllAgainstCavalryStatistics(helper);
            CreateAttackAllAgainstSiegeStatistics(helper);
            CreateAttackAllAgainstKillerStatistics(helper);
            CreateEnemyAttackStatistics(helper);
            // Spacer between the attack and defense sections. It goes through the virtual
            // CreateSpacingBetweenGroups so a derived class can change or remove it. It is not a
            // group, so it is never attached to a caption.
            CreateSpacingBetweenGroups(Scroll);
            // Switching _currentCaption here is what moves every later group into the defense
            // section. Creating any of the groups above after this line would list it under
            // Defense instead of Attack.
            captions.Add(_currentCaption = Scroll.AddChild<DetailTownStatisticsGroupsCaption>(IoCSetup.Resolve<DetailTownStatisticsGroupsCaption>(Language.Stronghold_Dialog.Defense)));
            // The general defense summary opens the defense section, mirroring
            // CreateAttackStatistics in the attack section.
            CreateDefenceStatistics(helper);
            // Per-tier defense rows for tiers 1 to 5, each with a tier research and tier-only
            // defense effects. They exclude type-specific effects the same way the offense tier
            // rows do.
            helper.FillGroup(CreateGroup(), Language.NewStrongholdStatistics.WarriorsDefense_Tier1, ResearchType.WarriorsDefense_Tier1, Effects(EffectBonusType.Defense, unitTier: UnitTier.Tier1));
            helper.FillGroup(CreateGroup(), Language.NewStrongholdStatistics.WarriorsDefense_Tier2, ResearchType.WarriorsDefense_Tier2, Effects(EffectBonusType.Defense, unitTier: UnitTier.Tier2));
            helper.FillGroup(CreateGroup(), Language.NewStrongholdStatistics.WarriorsDefense_Tier3, ResearchType.WarriorsDefense_Tier3, Effects(EffectBonusType.Defense, unitTier: UnitTier.Tier3));
            helper.FillGroup(CreateGroup(), Language.NewStrongholdStatistics.WarriorsDefense_Tier4, ResearchType.WarriorsDefense_Tier4, Effects(EffectBonusType.Defense, unitTier: UnitTier.Tier4));
            helper.FillGroup(CreateGroup(), Language.NewStrongholdStatistics.WarriorsDefense_Tier5, ResearchType.WarriorsDefense_Tier5, Effects(EffectBonusType.Defense, unitTier: UnitTier.Tier5));
            
            // Defense while defending the castle, defense on the march, and the two
            // DeckOfTheSunChariot defense summaries, in the same order as their offense
            // counterparts.
            CreateCastleTroopsDefenceStatistics(helper);
            CreateMarchTroopsDefenceStatistics(helper);
            CreateWonderAndAllianceCityDefenseInDefenseStatistics(helper);
            CreateWonderAndAllianceCityDefenseInAttackStatistics(helper);

            // Defense during the onslaught march. Like the offense onslaught row, it passes the
            // format and flag explicitly and filters effects on the AttackerMarch side whose
            // MarchTypes contains AssaultCreator. Its other source is a dignity boost, not a hero
            // skill.
            helper.FillGroup(CreateGroup(), Language.NewStrongholdStatistics.TroopDefenseOnslaught, ValueInfo.PersentPositiveWithSign, false, new DignityValue(BoostType.DefenceTroopOnslaughtDignitySkill, true), new EffectValues<DictionaryInfo.BattleEffect>(EffectBonusType.Defense, Filter(BattlePartySide.AttackerMarch, marchType: MarchType.AssaultCreator), true, StatisicEffectCategories.All));
            // Type-level melee defense row. Its arguments have no city-skin value, unlike the
            // melee offense row. The per-type defense rows for ranged, cavalry, killer and siege
            // follow this same argument shape.
            helper.FillGroup(CreateGroup(), _textsForDefence[0], ResearchType.MeleeDefense_Archetype, ResearchType.MeleeDefense_Archetype2, AllianceResearchType.DefenseLongSwordSubstituteMeleeTroops, HeroSkillsType.DefenseOfMelee_HeroSkill, CharacterType.DefenseMeleeTroopInMercenaryIron, Effects(EffectBonusType.Defense, unitType: UnitType.MeleeTroops), new DignityValue(BoostType.DefenceMeleeTroopDignitySkill, true), new DignityValue(BoostType.DefenceMeleeTroopDignitySkill_Increase, false));
            helper.FillGroup(CreateGroup(), Language.NewStrongholdStatistics.Defense_Melee_Tier1, Effects(EffectBonusType.Defense, unitTier: UnitTier.Tier1, unitType: UnitType.MeleeTroops));
            helper.FillGroup(CreateGroup(), Language.NewStrongholdStatistics.Defense_Melee_Tier2, Effects(EffectBonusType.Defense, unitTier: UnitTier.Tier2, unitType: UnitType.MeleeTroops));
            helper.FillGroup(CreateGroup(), Language.NewStrongholdStatistics.Defense_Melee_Tier3, Effects(EffectBonusType.Defense, unitTier: UnitTier.Tier3, unitType: UnitType.MeleeTroops));
            helper.FillGroup(CreateGroup(), Language.NewStrongholdStatistics.Defense_Melee_Tier4, Effects(EffectBonusType.Defense, unitTier: UnitTier.Tier4, unitType: UnitType.MeleeTroops));
            helper.FillGroup(CreateGroup(), Language.NewStrongholdStatistics.Defense_Melee_Tier5, Effects(EffectBonusType.Defense, unitTier: UnitTier.Tier5, unitType: UnitType.MeleeTroops));
            helper.FillGroup(CreateGroup(), Language.NewStrongholdStatistics.Defense_Melee_Tier6, ResearchType.MeleeDefense_Tier6, Effects(EffectBonusType.Defense, unitTier: UnitTier.Tier6, unitType: UnitType.MeleeTroops));

            // Ranged defense block: one type-level row followed by six tier rows, the last of
            // which adds a Tier6 research.
            helper.FillGroup(CreateGroup(), _textsForDefence[1], ResearchType.ArchersDefense_Archetype, ResearchType.ArchersDefense_Archetype2, AllianceResearchType.DefenseMediumSwordSubstituteShieldTroops, HeroSkillsType.DefenseOfRanged_HeroSkill, CharacterType.DefenseRangedTroopInMercenaryLeather, Effects(EffectBonusType.Defense, unitType: UnitType.RangedTroops), new DignityValue(BoostType.DefenceRangedTroopDignitySkill, true), new DignityValue(BoostType.DefenceRangedTroopDignitySkill_Increase, false));
            helper.FillGroup(CreateGroup(), Language.NewStrongholdStatistics.Defense_Ranger_Tier1, Effects(EffectBonusType.Defense, unitTier: UnitTier.Tier1, unitType: UnitType.RangedTroops));
            helper.FillGroup(CreateGroup(), Language.NewStrongholdStatistics.Defense_Ranger_Tier2, Effects(EffectBonusType.Defense, unitTier: UnitTier.Tier2, unitType: UnitType.RangedTroops));
            helper.FillGroup(CreateGroup(), Language.NewStrongholdStatistics.Defense_Ranger_Tier3, Effects(EffectBonusType.Defense, unitTier: UnitTier.Tier3, unitType: UnitType.RangedTroops));
            helper.FillGroup(CreateGroup(), Language.NewStrongholdStatistics.Defense_Ranger_Tier4, Effects(EffectBonusType.Defense, unitTier: UnitTier.Tier4, unitType: UnitType.RangedTroops));
            helper.FillGroup(CreateGroup(), Language.NewStrongholdStatistics.Defense_Ranger_Tier5, Effects(EffectBonusType.Defense, unitTier: UnitTier.Tier5, unitType: UnitType.RangedTroops));
            helper.FillGroup(CreateGroup(), Language.NewStrongholdStatistics.Defense_Ranger_Tier6, ResearchType.ArchersDefense_Tier6, Effects(EffectBonusType.Defense, unitTier: UnitTier.Tier6, unitType: UnitType.RangedTroops));
            
            // Cavalry defense block, with the same structure as the melee and ranged defense
            // blocks.
            helper.FillGroup(CreateGroup(), _textsForDefence[2], ResearchType.HorseDefense_Archetype, ResearchType.HorseDefense_Archetype2, AllianceResearchType.DefensePikeSubstituteCavalry, HeroSkillsType.DefenseOfCavalry_HeroSkill, CharacterType.DefenseCavalryTroopInDebylOutOme, Effects(EffectBonusType.Defense, unitType: UnitType.CavalryTroops), new DignityValue(BoostType.DefenceHorseDignitySkill, true), new DignityValue(BoostType.DefenceHorseDignitySkill_Increase, false));
            helper.FillGroup(CreateGroup(), Language.NewStrongholdStatistics.Defense_Cavalry_Tier1, Effects(EffectBonusType.Defense, unitTier: UnitTier.Tier1, unitType: UnitType.CavalryTroops));
            helper.FillGroup(CreateGroup(), Language.NewStrongholdStatistics.Defense_Cavalry_Tier2, Effects(EffectBonusType.Defense, unitTier: UnitTier.Tier2, unitType: UnitType.CavalryTroops));
            helper.FillGroup(CreateGroup(), Language.NewStrongholdStatistics.Defense_Cavalry_Tier3, Effects(EffectBonusType.Defense, unitTier: UnitTier.Tier3, unitType: UnitType.CavalryTroops));
            helper.FillGroup(CreateGroup(), Language.NewStrongholdStatistics.Defense_Cavalry_Tier4, Effects(EffectBonusType.Defense, unitTier: UnitTier.Tier4, unitType: UnitType.CavalryTroops));
            helper.FillGroup(CreateGroup(), Language.NewStrongholdStatistics.Defense_Cavalry_Tier5, Effects(EffectBonusType.Defense, unitTier: UnitTier.Tier5, unitType: UnitType.CavalryTroops));
            helper.FillGroup(CreateGroup(), Language.NewStrongholdStatistics.Defense_Cavalry_Tier6, ResearchType.HorseDefense_Tier6, Effects(EffectBonusType.Defense, unitTier: UnitTier.Tier6, unitType: UnitType.CavalryTroops));
            
            // Killer defense block, titled from index 3 of _textsForDefence.
            helper.FillGroup(CreateGroup(), _textsForDefence[3], ResearchType.TrabuchetDefense_Archetype, ResearchType.TrabuchetDefense_Archetype2, AllianceResearchType.DefenseMeleeHammerSubstituteKillers, HeroSkillsType.DefenseOfKiller_HeroSkill, CharacterType.DefenseKillerTroopInDebylExecutor, Effects(EffectBonusType.Defense, unitType: UnitType.KillerTroops), new DignityValue(BoostType.DefenceKillerDignitySkill, true), new DignityValue(BoostType.DefenceKillerDignitySkill_Increase, false));
            helper.FillGroup(CreateGroup(), Language.NewStrongholdStatistics.Defense_Killer_Tier1, Effects(EffectBonusType.Defense, unitTier: UnitTier.Tier1, unitType: UnitType.KillerTroops));
            helper.FillGroup(CreateGroup(), Language.NewStrongholdStatistics.Defense_Killer_Tier2, Effects(EffectBonusType.Defense, unitTier: UnitTier.Tier2, unitType: UnitType.KillerTroops));
            helper.FillGroup(CreateGroup(), Language.NewStrongholdStatistics.Defense_Killer_Tier3, Effects(EffectBonusType.Defense, unitTier: UnitTier.Tier3, unitType: UnitType.KillerTroops));
            helper.FillGroup(CreateGroup(), Language.NewStrongholdStatistics.Defense_Killer_Tier4, Effects(EffectBonusType.Defense, unitTier: UnitTier.Tier4, unitType: UnitType.KillerTroops));
            helper.FillGroup(CreateGroup(), Language.NewStrongholdStatistics.Defense_Killer_Tier5, Effects(EffectBonusType.Defense, unitTier: UnitTier.Tier5, unitType: UnitType.KillerTroops));
            helper.FillGroup(CreateGroup(), Language.NewStrongholdStatistics.Defense_Killer_Tier6, ResearchType.TrabuchetDefense_Tier6, Effects(EffectBonusType.Defense, unitTier: UnitTier.Tier6, unitType: UnitType.KillerTroops));

            // Siege defense block, titled from index 4 of _textsForDefence.
            helper.FillGroup(CreateGroup(), _textsForDefence[4], ResearchType.CatapultDefense_Archetype, ResearchType.CatapultDefense_Archetype2, AllianceResearchType.DefenseSlingSubstituteSiege, HeroSkillsType.DefenseOfSiege_HeroSkill, CharacterType.DefenseSiegeTroopInOmeExecutor, Effects(EffectBonusType.Defense, unitType: UnitType.SiegeTroops), new DignityValue(BoostType.DefenceSiegeDignitySkill, true), new DignityValue(BoostType.DefenceSiegeDignitySkill_Increase, false));
            helper.FillGroup(CreateGroup(), Language.NewStrongholdStatistics.Defense_Siege_Tier1, Effects(EffectBonusType.Defense, unitTier: UnitTier.Tier1, unitType: UnitType.SiegeTroops));
            helper.FillGroup(CreateGroup(), Language.NewStrongholdStatistics.Defense_Siege_Tier2, Effects(EffectBonusType.Defense, unitTier: UnitTier.Tier2, unitType: UnitType.SiegeTroops));
            helper.FillGroup(CreateGroup(), Language.NewStrongholdStatistics.Defense_Siege_Tier3, Effects(EffectBonusType.Defense, unitTier: UnitTier.Tier3, unitType: UnitType.SiegeTroops));
            helper.FillGroup(CreateGroup(), Language.NewStrongholdStatistics.Defense_Siege_Tier4, Effects(EffectBonusType.Defense, unitTier: UnitTier.Tier4, unitType: UnitType.SiegeTroops));
            helper.FillGroup(CreateGroup(), Language.NewStrongholdStatistics.Defense_Siege_Tier5, Effects(EffectBonusType.Defense, unitTier: UnitTier.Tier5, unitType: UnitType.SiegeTroops));
            helper.FillGroup(CreateGroup(), Language.NewStrongholdStatistics.Defense_Siege_Tier6, ResearchType.CatapultDefense_Tier6, Effects(EffectBonusType.Defense, unitTier: UnitTier.Tier6, unitType: UnitType.SiegeTroops));

            // Scout defense block. Among the per-type defense rows, this is the one that includes
            // a city-skin value, and like the scout offense row it takes three research values.
            helper.FillGroup(CreateGroup(), _textsForDefence[5], ResearchType.TrackerDefense_Archetype, ResearchType.BandDefense_Archetype, ResearchType.TrackerDefense_Archetype2, AllianceResearchType.DefenseOfScoutingParty, HeroSkillsType.DefenseOfVanguard_HeroSkill, CharacterType.DefenseScoutTroopInOmeIron, new CitySkinValue(BoostType.ScoutTroopsDefenceBonus_CitySkin, true), Effects(EffectBonusType.Defense, unitType: UnitType.ScoutTroops), new DignityValue(BoostType.DefenceScoutDignitySkill, true), new DignityValue(BoostType.DefenceScoutDignitySkill_Increase, false));
            helper.FillGroup(CreateGroup(), Language.NewStrongholdStatistics.Defense_Scout_Tier1, Effects(EffectBonusType.Defense, unitTier: UnitTier.Tier1, unitType: UnitType.ScoutTroops));
            helper.FillGroup(CreateGroup(), Language.NewStrongholdStatistics.Defense_Scout_Tier2, Effects(EffectBonusType.Defense, unitTier: UnitTier.Tier2, unitType: UnitType.ScoutTroops));
            helper.FillGroup(CreateGroup(), Language.NewStrongholdStatistics.Defense_Scout_Tier3, Effects(EffectBonusType.Defense, unitTier: UnitTier.Tier3, unitType: UnitType.ScoutTroops));
            helper.FillGroup(CreateGroup(), Language.NewStrongholdStatistics.Defense_Scout_Tier4, Effects(EffectBonusType.Defense, unitTier: UnitTier.Tier4, unitType: UnitType.ScoutTroops));
            helper.FillGroup(CreateGroup(), Language.NewStrongholdStatistics.Defense_Scout_Tier5, Effects(EffectBonusType.Defense, unitTier: UnitTier.Tier5, unitType: UnitType.ScoutTroops));
            helper.FillGroup(CreateGroup(), Language.NewStrongholdStatistics.Defense_Scout_Tier6, ResearchType.TrackerDefense_Tier6, Effects(EffectBonusType.Defense, unitTier: UnitTier.Tier6, unitType: UnitType.ScoutTroops));

            // The enemy-defense reduction group closes the defense section, matching where the
            // enemy-offense group sits in the attack section.
            CreateEnemyDefenceStatistics(helper);
            // Spacer between the defense and health sections, through the same virtual method as
            // the first spacer.
            CreateSpacingBetweenGroups(Scroll);
            // From here on, new groups attach to the Health caption.
            captions.Add(_currentCaption = Scroll.AddChild<DetailTownStatisticsGroupsCaption>(IoCSetup.Resolve<DetailTownStatisticsGroupsCaption>(Language.NewStrongholdStatistics.Health)));
            // The general health summary opens the health section.
            CreateHealthStatistics(helper);
            // Per-tier health rows for tiers 1 to 5, each with a tier research and tier-only
            // health effects.
            helper.FillGroup(CreateGroup(), Language.NewStrongholdStatistics.WarriorsHealth_Tier1, ResearchType.WarriorsHealth_Tier1, Effects(EffectBonusType.Health, unitTier: UnitTier.Tier1));
            helper.FillGroup(CreateGroup(), Language.NewStrongholdStatistics.WarriorsHealth_Tier2, ResearchType.WarriorsHealth_Tier2, Effects(EffectBonusType.Health, unitTier: UnitTier.Tier2));
            helper.FillGroup(CreateGroup(), Language.NewStrongholdStatistics.WarriorsHealth_Tier3, ResearchType.WarriorsHealth_Tier3, Effects(EffectBonusType.Health, unitTier: UnitTier.Tier3));
            helper.FillGroup(CreateGroup(), Language.NewStrongholdStatistics.WarriorsHealth_Tier4, ResearchType.WarriorsHealth_Tier4, Effects(EffectBonusType.Health, unitTier: UnitTier.Tier4));
            helper.FillGroup(CreateGroup(), Language.NewStrongholdStatistics.WarriorsHealth_Tier5, ResearchType.WarriorsHealth_Tier5, Effects(EffectBonusType.Health, unitTier: UnitTier.Tier5));

            // Health while defending, health on the march, and the two DeckOfTheSunChariot health
            // summaries, in the same order as in the offense and defense sections.
            CreateCastleTroopsHealthStatistics(helper);
            CreateMarchTroopsHealthStatistics(helper);
            CreateWonderAndAllianceCityHealthInDefenseStatistics(helper);
            CreateWonderAndAllianceCityHealthInAttackStatistics(helper);
            // Unlike offense and defense, health has no per-type tier 1 to 5 rows. Each unit type
            // gets a type-level row, immediately followed by its Tier6 row. The type-level rows
            // pass AllianceResearchType.None in the alliance research position, and they have no
            // dignity values.
            helper.FillGroup(CreateGroup(), _textsForHealth[0], ResearchType.HoarfrostForgesOfSiegeMachinePower, AllianceResearchType.None, HeroSkillsType.SiegeVehiclesHealth_HeroSkill, CharacterType.HealthSiegeTroopInRoyalPot, Effects(EffectBonusType.Health, unitType: UnitType.MeleeTroops));
            // Melee health Tier6 row: a tier research plus effects matching melee and Tier6
            // exactly.
            helper.FillGroup(CreateGroup(), Language.NewStrongholdStatistics.Health_Melee_Tier6, ResearchType.MeleeTroopHealth_Tier6, Effects(EffectBonusType.Health, unitTier: UnitTier.Tier6, unitType: UnitType.MeleeTroops));
            helper.FillGroup(CreateGroup(), _textsForHealth[1], ResearchType.SiegeTroopsHealth, AllianceResearchType.None, HeroSkillsType.SiegeVehiclesHealth_2_HeroSkill, CharacterType.HealthRangedTroopInRoyalPot, Effects(EffectBonusType.Health, unitType: UnitType.RangedTroops));
            helper.FillGroup(CreateGroup(), Language.NewStrongholdStatistics.Health_Ranger_Tier6, ResearchType.RangedTroopHealth_Tier6, Effects(EffectBonusType.Health, unitTier: UnitTier.Tier6, unitType: UnitType.RangedTroops));
            helper.FillGroup(CreateGroup(), _textsForHealth[2], ResearchType.KillerTroopsHealth, AllianceResearchType.None, HeroSkillsType.SiegeVehiclesHealth_3_HeroSkill, CharacterType.HealthCavalryTroopInRockMechanism, Effects(EffectBonusType.Health, unitType: UnitType.CavalryTroops));
            helper.FillGroup(CreateGroup(), Language.NewStrongholdStatistics.Health_Cavalry_Tier6, ResearchType.CavalryTroopHealth_Tier6, Effects(EffectBonusType.Health, unitTier: UnitTier.Tier6, unitType: UnitType.CavalryTroops));
            helper.FillGroup(CreateGroup(), _textsForHealth[3], ResearchType.AngleOfAttackKillerTroops, AllianceResearchType.None, HeroSkillsType.SiegeVehiclesHealth_4_HeroSkill, CharacterType.HealthKillerTroopInRockMechanism, Effects(EffectBonusType.Health, unitType: UnitType.KillerTroops));
            helper.FillGroup(CreateGroup(), Language.NewStrongholdStatistics.Health_Killer_Tier6, ResearchType.KillerTroopHealth_Tier6, Effects(EffectBonusType.Health, unitTier: UnitTier.Tier6, unitType: UnitType.KillerTroops));
            helper.FillGroup(CreateGroup(), _textsForHealth[4], ResearchType.AppraisalFlawsSiegeMechanisms, AllianceResearchType.None, HeroSkillsType.SiegeVehiclesHealth_5_HeroSkill, CharacterType.HealthSiegeTroopInIronMechanism, Effects(EffectBonusType.Health, unitType: UnitType.SiegeTroops));
            helper.FillGroup(CreateGroup(), Language.NewStrongholdStatistics.Health_Siege_Tier6, ResearchType.SiegeTroopHealth_Tier6, Effects(EffectBonusType.Health, unitTier: UnitTier.Tier6, unitType: UnitType.SiegeTroops));
            // Only the scout health row also includes a city-skin value.
            helper.FillGroup(CreateGroup(), _textsForHealth[5], ResearchType.BandExperience_Archetype, AllianceResearchType.None, HeroSkillsType.SiegeVehiclesHealth_6_HeroSkill, CharacterType.HealthScoutTroopInRockMechanism, new CitySkinValue(BoostType.ScoutTroopsHealthBonus_CitySkin, true), Effects(EffectBonusType.Health, unitType: UnitType.ScoutTroops));
            helper.FillGroup(CreateGroup(), Language.NewStrongholdStatistics.Health_Scout_Tier6, ResearchType.ScoutTroopHealth_Tier6, Effects(EffectBonusType.Health, unitTier: UnitTier.Tier6, unitType: UnitType.ScoutTroops));

            // The enemy-health reduction group is the last group on the page and still belongs to
            // the Health caption.
            CreateEnemyHealthStatistics(helper);
            
            // Clearing the caption here means any group created after this fill is not attached to
            // the Health caption.
            _currentCaption = null;
            // Closing spacer of height 3, added directly to the scroll rather than through
            // CreateSpacingBetweenGroups, so overriding that method does not change it.
            Scroll.AddChild(new VBorderSpacingControl(3));
            // Visibility is refreshed only after every group exists and is attached, so the base
            // check and each caption's update see the full set of groups.
            CheckVisibility();
            // Each of the three stored captions updates its own visibility. This needs the caption
            // list, because _currentCaption now holds only null.
            foreach (var unused in captions)
            {
                unused.UpdateVisible();
            }
            // The scroll layout is updated last, after all children are added and their visibility
            // is settled.
            Scroll.Update();
        }

        /// <summary>
        /// Creates a group through the base class and, while a caption is active, adds it to that
        /// caption's Controls. This is how FillStatistics groups rows into sections without passing
        /// the caption around. Every group on this page, including those from the
        /// Create...Statistics methods, is created through this method.
        /// </summary>
        protected override DetailTownStatisticsGroup CreateGroup()
        {
            var result = base.CreateGroup();
            // With no active caption (before the first caption or after FillStatistics clears it),
            // the group is returned without being attached to any caption.
            if (_currentCaption != null)
            {
                _currentCaption.Controls.Add(result);
            }
            return result;
        }
        #endregion
        #region Обработка событий

        /// <summary>
        /// Title of this statistics tab, separate from the three section captions inside it.
        /// </summary>
        public override string GetCaption()
        {
            return Language.NewStrongholdStatistics.Troops;
        }
        #endregion
        #region Вспомогательные методы
        
        /// <summary>
        /// Adds a fixed 5-unit spacer to the given scroll. FillStatistics calls it twice, between
        /// attack and defense and between defense and health, and a derived class can override it
        /// to change that gap.
        /// </summary>
        protected virtual void CreateSpacingBetweenGroups(Scroll scroll)
        {
            scroll.AddChild(new VBorderSpacingControl(5));
        }

        /// <summary>
        /// Text for the first section caption. It is the only caption whose text a derived class
        /// can replace. The defense and health captions are fixed in FillStatistics.
        /// </summary>
        protected virtual string GetAttackCaptionText()
        {
            return Language.Common.Attack;
        }

        /// <summary>
        /// Builds a predicate that accepts a battle effect only when every field exactly matches
        /// the given arguments, including those left at their default. An omitted argument
        /// therefore means "must be default", not "any value". Filter() accepts only effects with a
        /// default side, unit type, tier, opposing type and location kind, and empty LocationTypes
        /// and MarchTypes. An enum's zero value cannot be told apart from "not given".
        /// </summary>
        private static Predicate<DictionaryInfo.BattleEffect> Filter(BattlePartySide partySide = default(BattlePartySide), UnitType unitType = default(UnitType), UnitTier unitTier = default(UnitTier), UnitType oppositeUnitType = default(UnitType), LocationKind locationKind = default(LocationKind), LocationType locationType = default(LocationType), MarchType marchType = default(MarchType))
        {
            // Side, unit type, tier, opposing unit type and location kind are compared by plain
            // equality, so a more specific effect never matches a less specific filter. For
            // example, an effect on the DefenderWall side is not picked up by Filter() and appears
            // only in the castle-defence groups that pass DefenderWall.
            return b => b.BattlePartySide == partySide
                        && b.UnitType == unitType
                        && b.UnitTier == unitTier
                        && b.OppositeUnitType == oppositeUnitType
                        && b.LocationKind == locationKind
                        && (locationType == default(LocationType) ? b.LocationTypes.Length == 0 : Array.IndexOf(b.LocationTypes, locationType) != -1)
                        && (marchType == default(MarchType) ? b.MarchTypes.Length == 0 : Array.IndexOf(b.MarchTypes, marchType) != -1);
        }

        /// <summary>
        /// Wraps Filter in EffectValues for FillGroup rows, passing the bonus type, true, and all
        /// effect categories. It forwards party side, unit type, tier, location kind and location
        /// type, and always leaves the opposing unit type and march type at their defaults. For
        /// example, Effects(Offense, unitTier: Tier2, unitType: SiegeTroops) matches only effects
        /// for Tier2 siege troops with no side, opposing type, location or march restriction.
        /// </summary>
        private static EffectValues<DictionaryInfo.BattleEffect> Effects(EffectBonusType effectBonusType, BattlePartySide partySide = default(BattlePartySide), LocationType locationType = default(LocationType), LocationKind locationKind = default(LocationKind), UnitType unitType = default(UnitType), UnitTier unitTier = default(UnitTier))
        {
            // Location kind and location type are passed by name because Filter takes the opposing
            // unit type between tier and location kind. Positional arguments would shift into the
            // wrong parameters.
            return new EffectValues<DictionaryInfo.BattleEffect>(effectBonusType, Filter(partySide, unitType, unitTier, locationKind: locationKind, locationType: locationType), true, StatisicEffectCategories.All);
        }
        
        /// <summary>
        /// Builds the general troop-offense summary. It creates a head row with a placeholder 0,
        /// then adds each global offense source in turn. Each Add call receives the running total
        /// and returns the total the next call continues from, and the final total is formatted
        /// into the head. The battle officer research is counted at its base level and at classes 3
        /// to 6.
        /// </summary>
        private void CreateAttackStatistics(UserCityStatisticHelper helper)
        {
            var group = CreateGroup();
            var total = 0d;
            ValueInfo personTableHeader = ValueInfo.PersentPositiveWithSign;

            // The head starts at 0 and is overwritten after the sum, because the final value is
            // not known until every source has been added.
            var head = helper.CreateHead(group, Language.NewStrongholdStatistics.TroopOffense, 0d);
            total = helper.AddResearchValue(ResearchType.BattleOfficer_LevelBoost_AttackPowerAdd, group, personTableHeader, total);
            total = helper.AddResearchValue(ResearchType.BattleOfficer_LevelBoost_AttackPowerAdd_Class3, group, personTableHeader, total);
            total = helper.AddResearchValue(ResearchType.BattleOfficer_LevelBoost_AttackPowerAdd_Class4, group, personTableHeader, total);
            total = helper.AddResearchValue(ResearchType.BattleOfficer_LevelBoost_AttackPowerAdd_Class5, group, personTableHeader, total);
            total = helper.AddResearchValue(ResearchType.BattleOfficer_LevelBoost_AttackPowerAdd_Class6, group, personTableHeader, total);
            total = helper.AddAllianceResearchValue(AllianceResearchType.WorkshopsBlessings, group, personTableHeader, total);
            total = helper.AddHeroSkillValues(HeroSkillsType.SkillAttack_HeroSkill, group, personTableHeader, total);
            total = helper.AddArmorValues(CharacterType.AttackInBDE, group, personTableHeader, total);
            total = helper.AddDignityValue(BoostType.RecruiterGlobalOffensiveDignityBonus, group, personTableHeader, total);
            // The _Increase dignity boost is passed with false, like every _Increase dignity value
            // on this page.
            total = helper.AddDignityValue(BoostType.RecruiterGlobalOffensiveDignityBonus_Increase, group, personTableHeader, total, false);
            total = helper.AddItemValue(BoostType.OffensiveBonus, group, personTableHeader, total);
            total = helper.AddCitySkinValue(BoostType.OffensiveBonus_CitySkin, group, personTableHeader, total);
            total = helper.AddVipValue(BoostType.WarRank, group, personTableHeader, total);
            total = helper.AddAllianceCityValue(BoostType.OffensiveBonus_AllianceCityBonus, group, personTableHeader, total);
            // Filter() here counts only offense effects with no side, unit, tier, opposing type,
            // location or march restriction. Restricted effects are shown in their own groups
            // instead.
            total = helper.AddEffectsValues(EffectBonusType.Offense, Filter(), group, personTableHeader, total);

            // The head is formatted with the same ValueInfo used for the rows, so the summary and
            // its parts display alike.
            head.Value = helper.FormatValue(total, personTableHeader);
            // Advice is checked after the head value is set, so the check sees the final total.
            helper.CheckForAdvice(group, head);
        }
        
        /// <summary>
        /// Summary of offense while defending the castle. It combines a wall research, an alliance
        /// research, armor, a city skin and offense effects limited to the DefenderWall side with
        /// no other restriction.
        /// </summary>
        private void CreateCastleTroopsAttackStatistics(UserCityStatisticHelper helper)
        {
            var group = CreateGroup();
            var total = 0d;
            ValueInfo personTableHeader = ValueInfo.PersentPositiveWithSign;

            var head = helper.CreateHead(group, Language.NewStrongholdStatistics.TroopOffenseDuringDefense, 0d);
            total = helper.AddResearchValue(ResearchType.DefensiveWallOfflineOffencePower, group, personTableHeader, total);
            total = helper.AddAllianceResearchValue(AllianceResearchType.GuardsmenBlessings, group, personTableHeader, total);
            total = helper.AddArmorValues(CharacterType.AttackInRoyalPot, group, personTableHeader, total);
            total = helper.AddCitySkinValue(BoostType.WallTroopOffensiveBonus_CitySkin, group, personTableHeader, total);
            // Only effects whose BattlePartySide is DefenderWall and whose other fields are
            // default are counted. Wall effects that also set a location type go to the
            // DeckOfTheSunChariot group instead.
            total = helper.AddEffectsValues(EffectBonusType.Offense, Filter(BattlePartySide.DefenderWall), group, personTableHeader, total);

            head.Value = helper.FormatValue(total, personTableHeader);
            helper.CheckForAdvice(group, head);
        }

        /// <summary>
        /// Summary of offense on the march. It combines a research, an alliance research, armor, a
        /// city skin and offense effects limited to the AttackerMarch side with an empty MarchTypes
        /// list.
        /// </summary>
        private void CreateMarchTroopsAttackStatistics(UserCityStatisticHelper helper)
        {
            var group = CreateGroup();
            var total = 0d;
            ValueInfo personTableHeader = ValueInfo.PersentPositiveWithSign;
            
            var head = helper.CreateHead(group, Language.NewStrongholdStatistics.TroopOffenseDuringAttack, 0d);
            total = helper.AddResearchValue(ResearchType.RefinementTraining_AttackBonus, group, personTableHeader, total);
            total = helper.AddAllianceResearchValue(AllianceResearchType.HuntsmenBlessings, group, personTableHeader, total);
            total = helper.AddArmorValues(CharacterType.AttackInTheEyeOfArmor, group, personTableHeader, total);
            total = helper.AddCitySkinValue(BoostType.MarchTroopOffensiveBonus_CitySkin, group, personTableHeader, total);
            // Because the march type stays at its default, effects listing AssaultCreator in
            // MarchTypes are excluded here and shown only in the onslaught row.
            total = helper.AddEffectsValues(EffectBonusType.Offense, Filter(BattlePartySide.AttackerMarch), group, personTableHeader, total);

            head.Value = helper.FormatValue(total, personTableHeader);
            helper.CheckForAdvice(group, head);
        }
        
        /// <summary>
        /// Offense summary for the DefenderWall side at DeckOfTheSunChariot locations, from one
        /// research, one armor value and matching effects.
        /// </summary>
        private void CreateWonderAndAllianceCityDamageInDefenseStatistics(UserCityStatisticHelper helper)
        {
            var group = CreateGroup();
            var total = 0d;
            ValueInfo personTableHeader = ValueInfo.PersentPositiveWithSign;

            var head = helper.CreateHead(group, Language.NewStrongholdStatistics.TroopOffenseGuardingPlacePower, 0d);
            total = helper.AddResearchValue(ResearchType.UnitPower_AttackPowerAdd, group, personTableHeader, total);
            total = helper.AddArmorValues(CharacterType.AttackInMechanistKnight, group, personTableHeader, total);
            // Matches DefenderWall effects whose LocationTypes contains DeckOfTheSunChariot and
            // whose unit, tier and march fields are default.
            total = helper.AddEffectsValues(EffectBonusType.Offense, Filter(BattlePartySide.DefenderWall, locationType: LocationType.DeckOfTheSunChariot), group, personTableHeader, total);
            
            head.Value = helper.FormatValue(total, personTableHeader);
            helper.CheckForAdvice(group, head);
        }
        
        /// <summary>
        /// Offense summary for the AttackerMarch side at DeckOfTheSunChariot locations, mirroring
        /// the DefenderWall version above.
        /// </summary>
        private void CreateWonderAndAllianceCityDamageInAttackStatistics(UserCityStatisticHelper helper)
        {
            var group = CreateGroup();
            var total = 0d;
            ValueInfo personTableHeader = ValueInfo.PersentPositiveWithSign;

            var head = helper.CreateHead(group, Language.NewStrongholdStatistics.TroopOffenseCapturingPlacePower, 0d);
            total = helper.AddResearchValue(ResearchType.UnitMarch_AttackPowerAdd, group, personTableHeader, total);
            total = helper.AddArmorValues(CharacterType.AttackInSpaceAccessory, group, personTableHeader, total);
            total = helper.AddEffectsValues(EffectBonusType.Offense, Filter(BattlePartySide.AttackerMarch, locationType: LocationType.DeckOfTheSunChariot), group, personTableHeader, total);
            
            head.Value = helper.FormatValue(total, personTableHeader);
            helper.CheckForAdvice(group, head);
        }
        
        /// <summary>
        /// Offense against enemy melee troops. It pairs one research with offense effects whose
        /// opposing unit type is melee. The four methods after it follow the same shape for ranged,
        /// cavalry, siege and killer opponents.
        /// </summary>
        private void CreateAttackAllAgainstMeleeStatistics(UserCityStatisticHelper helper)
        {
            var group = CreateGroup();
            var total = 0d;
            ValueInfo personTableHeader = ValueInfo.PersentPositiveWithSign;

            var head = helper.CreateHead(group, Language.NewStrongholdStatistics.OffenseWhenAttackingEnemyMelee, 0d);
            total = helper.AddResearchValue(ResearchType.BattleDefensiveCoefficientPvp, group, personTableHeader, total);
            // Only oppositeUnitType is set, so an effect that targets melee opponents but is also
            // limited to a side, a unit type or a tier is not counted here.
            total = helper.AddEffectsValues(EffectBonusType.Offense, Filter(oppositeUnitType: UnitType.MeleeTroops), group, personTableHeader, total);
            
            head.Value = helper.FormatValue(total, personTableHeader);
            helper.CheckForAdvice(group, head);
        }
        
        /// <summary>
        /// Offense against enemy ranged troops: one research plus offense effects whose opposing
        /// unit type is ranged.
        /// </summary>
        private void CreateAttackAllAgainstArcherStatistics(UserCityStatisticHelper helper)
        {
            var group = CreateGroup();
            var total = 0d;
            ValueInfo personTableHeader = ValueInfo.PersentPositiveWithSign;

            var head = helper.CreateHead(group, Language.NewStrongholdStatistics.OffenseWhenAttackingEnemyRanged, 0d);
            total = helper.AddResearchValue(ResearchType.RangerDefensiveCoefficientPvp, group, personTableHeader, total);
            total = helper.AddEffectsValues(EffectBonusType.Offense, Filter(oppositeUnitType: UnitType.RangedTroops), group, personTableHeader, total);
            
            head.Value = helper.FormatValue(total, personTableHeader);
            helper.CheckForAdvice(group, head);
        }
        
        /// <summary>
        /// Offense against enemy cavalry: one research plus offense effects whose opposing unit
        /// type is cavalry.
        /// </summary>
        private void CreateAttackAllAgainstCavalryStatistics(UserCityStatisticHelper helper)
        {
            var group = CreateGroup();
            var total = 0d;
            ValueInfo personTableHeader = ValueInfo.PersentPositiveWithSign;

            var head = helper.CreateHead(group, Language.NewStrongholdStatistics.OffenseAgainstEnemyCavalry, 0d);
            total = helper.AddResearchValue(ResearchType.CavalryDefensiveCoefficientPvp, group, personTableHeader, total);
            total = helper.AddEffectsValues(EffectBonusType.Offense, Filter(oppositeUnitType: UnitType.CavalryTroops), group, personTableHeader, total);
            
            head.Value = helper.FormatValue(total, personTableHeader);
            helper.CheckForAdvice(group, head);
        }
        
        /// <summary>
        /// Offense against enemy siege troops: one research plus offense effects whose opposing
        /// unit type is siege.
        /// </summary>
        private void CreateAttackAllAgainstSiegeStatistics(UserCityStatisticHelper helper)
        {
            var group = CreateGroup();
            var total = 0d;
            ValueInfo personTableHeader = ValueInfo.PersentPositiveWithSign;

            var head = helper.CreateHead(group, Language.NewStrongholdStatistics.OffenseAgainstEnemySiege, 0d);
            total = helper.AddResearchValue(ResearchType.SiegeDefensiveCoefficientPvp, group, personTableHeader, total);
            total = helper.AddEffectsValues(EffectBonusType.Offense, Filter(oppositeUnitType: UnitType.SiegeTroops), group, personTableHeader, total);
            
            head.Value = helper.FormatValue(total, personTableHeader);
            helper.CheckForAdvice(group, head);
        }
        
        /// <summary>
        /// Offense against enemy killer troops: one research plus offense effects whose opposing
        /// unit type is killer.
        /// </summary>
        private void CreateAttackAllAgainstKillerStatistics(UserCityStatisticHelper helper)
        {
            var group = CreateGroup();
            var total = 0d;
            ValueInfo personTableHeader = ValueInfo.PersentPositiveWithSign;

            var head = helper.CreateHead(group, Language.NewStrongholdStatistics.OffenseAgainstEnemyKillers, 0d);
            total = helper.AddResearchValue(ResearchType.KillerDefensiveCoefficientPvp, group, personTableHeader, total);
            total = helper.AddEffectsValues(EffectBonusType.Offense, Filter(oppositeUnitType: UnitType.KillerTroops), group, personTableHeader, total);
            
            head.Value = helper.FormatValue(total, personTableHeader);
            helper.CheckForAdvice(group, head);
        }
        
        /// <summary>
        /// Summary of reductions to enemy offense. It uses the negative signed format for the head
        /// and rows, and passes false as the trailing argument on every Add call. It draws on an
        /// item, three researches, an alliance research, a hero skill, the alliance city,
        /// Offense_Reduce effects and a VIP value.
        /// </summary>
        private void CreateEnemyAttackStatistics(UserCityStatisticHelper helper)
        {
            var group = CreateGroup();
            var total = 0d;
            ValueInfo personTableHeader = ValueInfo.PersentNegativeWithSign;

            var head = helper.CreateHead(group, Language.NewStrongholdStatistics.EnemyTroopOffense, 0d);
            total = helper.AddItemValue(BoostType.EnemyOffenseTroopsFconomyBonus, group, personTableHeader, total, false);
            total = helper.AddResearchValue(ResearchType.DefensiveTraining_EnemyDamageFadeBonus, group, personTableHeader, total, false);
            total = helper.AddResearchValue(ResearchType.RefinementTraining_EnemyDamageFadeBonus, group, personTableHeader, total, false);
            total = helper.AddResearchValue(ResearchType.BattleOfficer_LevelBoost_EnemyDamageFade, group, personTableHeader, total, false);
            total = helper.AddAllianceResearchValue(AllianceResearchType.EnemyTroopOffenseDecrease_AllianceResearch, group, personTableHeader, total, false);
            total = helper.AddHeroSkillValues(HeroSkillsType.OffensePureFortress_HeroSkill, group, personTableHeader, total, false);
            total = helper.AddAllianceCityValue(BoostType.AllianceCity_ReduceEnemyOffenseBonus, group, personTableHeader, total, false);
            // Offense_Reduce, not Offense, selects the reduction effects, and Filter() again
            // limits them to unrestricted effects.
            total = helper.AddEffectsValues(EffectBonusType.Offense_Reduce, Filter(), group, personTableHeader, total, false);
            // The UltimateVIP value is added last here, and the same BoostType is also read by the
            // enemy-defense and enemy-health groups.
            total = helper.AddVipValue(BoostType.UltimateVIP, group, personTableHeader, total, false);
            
            head.Value = helper.FormatValue(total, personTableHeader);
            helper.CheckForAdvice(group, head);
        }
        
        /// <summary>
        /// General troop-defense summary, built like the offense summary: battle officer research
        /// at base level and classes 3 to 6, then alliance research, hero skill, armor, dignity,
        /// item, city skin, VIP, alliance city and unrestricted defense effects.
        /// </summary>
        private void CreateDefenceStatistics(UserCityStatisticHelper helper)
        {
            var group = CreateGroup();
            var total = 0d;
            ValueInfo personTableHeader = ValueInfo.PersentPositiveWithSign;

            var head = helper.CreateHead(group, Language.NewStrongholdStatistics.TroopDefense, 0d);
            total = helper.AddResearchValue(ResearchType.BattleOfficer_LevelBoost_DefensePowerAdd, group, personTableHeader, total);
            total = helper.AddResearchValue(ResearchType.BattleOfficer_LevelBoost_DefensePowerAdd_Class3, group, personTableHeader, total);
            total = helper.AddResearchValue(ResearchType.BattleOfficer_LevelBoost_DefensePowerAdd_Class4, group, personTableHeader, total);
            total = helper.AddResearchValue(ResearchType.BattleOfficer_LevelBoost_DefensePowerAdd_Class5, group, personTableHeader, total);
            total = helper.AddResearchValue(ResearchType.BattleOfficer_LevelBoost_DefensePowerAdd_Class6, group, personTableHeader, total);
            total = helper.AddAllianceResearchValue(AllianceResearchType.SupervisorsBlessings, group, personTableHeader, total);
            total = helper.AddHeroSkillValues(HeroSkillsType.BonusOfDefense_HeroSkill, group, personTableHeader, total);
            total = helper.AddArmorValues(CharacterType.DefenseInRifleWithBDE, group, personTableHeader, total);
            total = helper.AddDignityValue(BoostType.RecruiterGlobalDefenceDignityBonus, group, personTableHeader, total);
            total = helper.AddDignityValue(BoostType.RecruiterGlobalDefenceDignityBonus_Increase, group, personTableHeader, total, false);
            total = helper.AddItemValue(BoostType.DefensiveBonus, group, personTableHeader, total);
            total = helper.AddCitySkinValue(BoostType.DefensiveBonus_CitySkin, group, personTableHeader, total);
            total = helper.AddVipValue(BoostType.DefendRank, group, personTableHeader, total);
            total = helper.AddAllianceCityValue(BoostType.DefensiveBonus_AllianceCityBonus, group, personTableHeader, total);
            total = helper.AddEffectsValues(EffectBonusType.Defense, Filter(), group, personTableHeader, total);

            head.Value = helper.FormatValue(total, personTableHeader);
            helper.CheckForAdvice(group, head);
        }
        
        /// <summary>
        /// Summary of defense while defending the castle. It is the only group on this page that
        /// adds building bonuses: the wall's city defence bonus and the watchtower's defence
        /// increase. These are followed by a wall research, an alliance research, armor, a city
        /// skin and DefenderWall-side effects.
        /// </summary>
        private void CreateCastleTroopsDefenceStatistics(UserCityStatisticHelper helper)
        {
            var group = CreateGroup();
            var total = 0d;
            ValueInfo personTableHeader = ValueInfo.PersentPositiveWithSign;

            var head = helper.CreateHead(group, Language.NewStrongholdStatistics.TroopDefenseDuringDefense, 0d);
            // Each building value is read by building type and bonus type, and contributes to the
            // same running total as the other sources.
            total = helper.AddBuildingValue(DictionaryInfo.BuildingType.Wall, DictionaryInfo.BuildingBonusType.DefenceCityBonus, group, personTableHeader, total);
            total = helper.AddBuildingValue(DictionaryInfo.BuildingType.Watchtower, DictionaryInfo.BuildingBonusType.WatchtowerDefenceIncrease, group, personTableHeader, total);
            total = helper.AddResearchValue(ResearchType.DefensiveWallOfflineDefensePower, group, personTableHeader, total);
            total = helper.AddAllianceResearchValue(AllianceResearchType.ArchersBlessings, group, personTableHeader, total);
            total = helper.AddArmorValues(CharacterType.DefenseInRoyalPot, group, personTableHeader, total);
            total = helper.AddCitySkinValue(BoostType.WallTroopDefensiveBonus_CitySkin, group, personTableHeader, total);
            total = helper.AddEffectsValues(EffectBonusType.Defense, Filter(BattlePartySide.DefenderWall), group, personTableHeader, total);

            head.Value = helper.FormatValue(total, personTableHeader);
            helper.CheckForAdvice(group, head);
        }

        /// <summary>
        /// Summary of defense on the march: a research, an alliance research, armor, a city skin
        /// and defense effects on the AttackerMarch side with an empty MarchTypes list.
        /// </summary>
        private void CreateMarchTroopsDefenceStatistics(UserCityStatisticHelper helper)
        {
            var group = CreateGroup();
            var total = 0d;
            ValueInfo personTableHeader = ValueInfo.PersentPositiveWithSign;

            var head = helper.CreateHead(group, Language.NewStrongholdStatistics.TroopDefenseDuringAttack, 0d);
            total = helper.AddResearchValue(ResearchType.GuardDuty_MessPower, group, personTableHeader, total);
            total = helper.AddAllianceResearchValue(AllianceResearchType.CorralPikemaenBlessings, group, personTableHeader, total);
            total = helper.AddArmorValues(CharacterType.DefenseInTheDepths, group, personTableHeader, total);
            total = helper.AddCitySkinValue(BoostType.MarchTroopDefensiveBonus_CitySkin, group, personTableHeader, total);
            total = helper.AddEffectsValues(EffectBonusType.Defense, Filter(BattlePartySide.AttackerMarch), group, personTableHeader, total);

            head.Value = helper.FormatValue(total, personTableHeader);
            helper.CheckForAdvice(group, head);
        }
        
        /// <summary>
        /// Defense summary for the DefenderWall side at DeckOfTheSunChariot locations, from one
        /// research, one armor value and matching effects.
        /// </summary>
        private void CreateWonderAndAllianceCityDefenseInDefenseStatistics(UserCityStatisticHelper helper)
        {
            var group = CreateGroup();
            var total = 0d;
            ValueInfo personTableHeader = ValueInfo.PersentPositiveWithSign;

            var head = helper.CreateHead(group, Language.NewStrongholdStatistics.TroopDefenseGuardingPlacePower, 0d);
            total = helper.AddResearchValue(ResearchType.UnitWall_DefensePowerAdd, group, personTableHeader, total);
            total = helper.AddArmorValues(CharacterType.DefenseInKnightCraftsman, group, personTableHeader, total);
            total = helper.AddEffectsValues(EffectBonusType.Defense, Filter(BattlePartySide.DefenderWall, locationType: LocationType.DeckOfTheSunChariot), group, personTableHeader, total);
            
            head.Value = helper.FormatValue(total, personTableHeader);
            helper.CheckForAdvice(group, head);
        }
        
        /// <summary>
        /// Defense summary for the AttackerMarch side at DeckOfTheSunChariot locations, from one
        /// research, one armor value and matching effects.
        /// </summary>
        private void CreateWonderAndAllianceCityDefenseInAttackStatistics(UserCityStatisticHelper helper)
        {
            var group = CreateGroup();
            var total = 0d;
            ValueInfo personTableHeader = ValueInfo.PersentPositiveWithSign;

            var head = helper.CreateHead(group, Language.NewStrongholdStatistics.TroopDefenseCapturingPlacePower, 0d);
            total = helper.AddResearchValue(ResearchType.UnitMarch_DefensePowerAdd, group, personTableHeader, total);
            total = helper.AddArmorValues(CharacterType.DefenseInMarchClothing, group, personTableHeader, total);
            total = helper.AddEffectsValues(EffectBonusType.Defense, Filter(BattlePartySide.AttackerMarch, locationType: LocationType.DeckOfTheSunChariot), group, personTableHeader, total);
            
            head.Value = helper.FormatValue(total, personTableHeader);
            helper.CheckForAdvice(group, head);
        }
        
        /// <summary>
        /// Summary of reductions to enemy defense, with the same source order, negative format and
        /// false trailing argument as the enemy-offense group. It uses Defense_Reduce effects.
        /// </summary>
        private void CreateEnemyDefenceStatistics(UserCityStatisticHelper helper)
        {
            var group = CreateGroup();
            var total = 0d;
            ValueInfo personTableHeader = ValueInfo.PersentNegativeWithSign;

            var head = helper.CreateHead(group, Language.NewStrongholdStatistics.EnemyTroopDefense, 0d);
            total = helper.AddItemValue(BoostType.EnemyDefenseTroopsFconomyBonus, group, personTableHeader, total, false);
            total = helper.AddResearchValue(ResearchType.OffensiveTraining_EnemyAttackFadeBonus, group, personTableHeader, total, false);
            total = helper.AddResearchValue(ResearchType.RefinementTraining_EnemyAttackFadeBonus, group, personTableHeader, total, false);
            total = helper.AddResearchValue(ResearchType.BattleOfficer_LevelBoost_EnemyAttackFade, group, personTableHeader, total, false);
            total = helper.AddAllianceResearchValue(AllianceResearchType.EnemyTroopDefenseDecrease_AllianceResearch, group, personTableHeader, total, false);
            total = helper.AddHeroSkillValues(HeroSkillsType.DefensePureFortress_HeroSkill, group, personTableHeader, total, false);
            total = helper.AddAllianceCityValue(BoostType.AllianceCity_ReduceEnemyDefenseBonus, group, personTableHeader, total, false);
            total = helper.AddEffectsValues(EffectBonusType.Defense_Reduce, Filter(), group, personTableHeader, total, false);
            total = helper.AddVipValue(BoostType.UltimateVIP, group, personTableHeader, total, false);
            
            head.Value = helper.FormatValue(total, personTableHeader);
            helper.CheckForAdvice(group, head);
        }
        
        /// <summary>
        /// General troop-health summary. The battle officer research is counted at base level and
        /// classes 3 to 7, one class more than in offense and defense. The dignity values come
        /// after the effects, so they are the last sources added to the total.
        /// </summary>
        private void CreateHealthStatistics(UserCityStatisticHelper helper)
        {
            var group = CreateGroup();
            var total = 0d;
            ValueInfo personTableHeader = ValueInfo.PersentPositiveWithSign;

            var head = helper.CreateHead(group, Language.NewStrongholdStatistics.TroopHealth, 0d);
            total = helper.AddResearchValue(ResearchType.BattleOfficer_LevelBoost_HealthPowerAdd, group, personTableHeader, total);
            total = helper.AddResearchValue(ResearchType.BattleOfficer_LevelBoost_HealthPowerAdd_Class3, group, personTableHeader, total);
            total = helper.AddResearchValue(ResearchType.BattleOfficer_LevelBoost_HealthPowerAdd_Class4, group, personTableHeader, total);
            total = helper.AddResearchValue(ResearchType.BattleOfficer_LevelBoost_HealthPowerAdd_Class5, group, personTableHeader, total);
            total = helper.AddResearchValue(ResearchType.BattleOfficer_LevelBoost_HealthPowerAdd_Class6, group, personTableHeader, total);
            total = helper.AddResearchValue(ResearchType.BattleOfficer_LevelBoost_HealthPowerAdd_Class7, group, personTableHeader, total);
            total = helper.AddAllianceResearchValue(AllianceResearchType.ClericsBlessings, group, personTableHeader, total);
            total = helper.AddHeroSkillValues(HeroSkillsType.ToughnessBonus_HeroSkill, group, personTableHeader, total);
            total = helper.AddArmorValues(CharacterType.HealthInHercules, group, personTableHeader, total);
            total = helper.AddVipValue(BoostType.NationalSkill, group, personTableHeader, total);
            total = helper.AddCitySkinValue(BoostType.RestorationBonus_CitySkin, group, personTableHeader, total);
            total = helper.AddAllianceCityValue(BoostType.HealthyBonus_AllianceCityBonus, group, personTableHeader, total);
            total = helper.AddEffectsValues(EffectBonusType.Health, Filter(), group, personTableHeader, total);
            total = helper.AddDignityValue(BoostType.HealthRecoveryDignitySkill, group, personTableHeader, total);
            total = helper.AddDignityValue(BoostType.HealthRecoveryDignitySkill_Increase, group, personTableHeader, total, false);

            head.Value = helper.FormatValue(total, personTableHeader);
            helper.CheckForAdvice(group, head);
        }
        
        /// <summary>
        /// Summary of health while defending the castle: a wall research, an alliance research,
        /// armor, a city skin and health effects on the DefenderWall side with no other
        /// restriction.
        /// </summary>
        private void CreateCastleTroopsHealthStatistics(UserCityStatisticHelper helper)
        {
            var group = CreateGroup();
            var total = 0d;
            ValueInfo personTableHeader = ValueInfo.PersentPositiveWithSign;

            var head = helper.CreateHead(group, Language.NewStrongholdStatistics.TroopHealthDuringDefense, 0d);
            total = helper.AddResearchValue(ResearchType.DefensiveWallOfflineLifePower, group, personTableHeader, total);
            total = helper.AddAllianceResearchValue(AllianceResearchType.ApprenticesBlessings, group, personTableHeader, total);
            total = helper.AddArmorValues(CharacterType.HealthInMachines, group, personTableHeader, total);
            total = helper.AddCitySkinValue(BoostType.WallTroopHealthBonus_CitySkin, group, personTableHeader, total);
            total = helper.AddEffectsValues(EffectBonusType.Health, Filter(BattlePartySide.DefenderWall), group, personTableHeader, total);
            
            head.Value = helper.FormatValue(total, personTableHeader);
            helper.CheckForAdvice(group, head);
        }
        
        /// <summary>
        /// Summary of health on the march: a research, an alliance research, armor, a city skin and
        /// health effects on the AttackerMarch side with an empty MarchTypes list.
        /// </summary>
        private void CreateMarchTroopsHealthStatistics(UserCityStatisticHelper helper)
        {
            var group = CreateGroup();
            var total = 0d;
            ValueInfo personTableHeader = ValueInfo.PersentPositiveWithSign;

            var head = helper.CreateHead(group, Language.NewStrongholdStatistics.TroopHealthDuringAttack, 0d);
            total = helper.AddResearchValue(ResearchType.AssaultInjury_HealthPowerAdd, group, personTableHeader, total);
            total = helper.AddAllianceResearchValue(AllianceResearchType.LaytonsBlessings, group, personTableHeader, total);
            total = helper.AddArmorValues(CharacterType.HealthInBattleArmor, group, personTableHeader, total);
            total = helper.AddCitySkinValue(BoostType.MarchTroopHealthBonus_CitySkin, group, personTableHeader, total);
            total = helper.AddEffectsValues(EffectBonusType.Health, Filter(BattlePartySide.AttackerMarch), group, personTableHeader, total);
            
            head.Value = helper.FormatValue(total, personTableHeader);
            helper.CheckForAdvice(group, head);
        }
        
        /// <summary>
        /// Health summary for the DefenderWall side at DeckOfTheSunChariot locations, from one
        /// research, one armor value and matching effects.
        /// </summary>
        private void CreateWonderAndAllianceCityHealthInDefenseStatistics(UserCityStatisticHelper helper)
        {
            var group = CreateGroup();
            var total = 0d;
            ValueInfo personTableHeader = ValueInfo.PersentPositiveWithSign;

            var head = helper.CreateHead(group, Language.NewStrongholdStatistics.TroopHealthGuardingPlacePower, 0d);
            total = helper.AddResearchValue(ResearchType.UnitPwer_HealthPowerAdd, group, personTableHeader, total);
            total = helper.AddArmorValues(CharacterType.HealthInPoemWithThunderbox, group, personTableHeader, total);
            total = helper.AddEffectsValues(EffectBonusType.Health, Filter(BattlePartySide.DefenderWall, locationType: LocationType.DeckOfTheSunChariot), group, personTableHeader, total);
            
            head.Value = helper.FormatValue(total, personTableHeader);
            helper.CheckForAdvice(group, head);
        }
        
        /// <summary>
        /// Health summary for the AttackerMarch side at DeckOfTheSunChariot locations, from one
        /// research, one armor value and matching effects.
        /// </summary>
        private void CreateWonderAndAllianceCityHealthInAttackStatistics(UserCityStatisticHelper helper)
        {
            var group = CreateGroup();
            var total = 0d;
            ValueInfo personTableHeader = ValueInfo.PersentPositiveWithSign;

            var head = helper.CreateHead(group, Language.NewStrongholdStatistics.TroopHealthCapturingPlacePower, 0d);
            total = helper.AddResearchValue(ResearchType.UnitMarch_HealthPowerAdd, group, personTableHeader, total);
            total = helper.AddArmorValues(CharacterType.HealthInLanguangGeniusScythe, group, personTableHeader, total);
            total = helper.AddEffectsValues(EffectBonusType.Health, Filter(BattlePartySide.AttackerMarch, locationType: LocationType.DeckOfTheSunChariot), group, personTableHeader, total);
            
            head.Value = helper.FormatValue(total, personTableHeader);
            helper.CheckForAdvice(group, head);
        }
        
        /// <summary>
        /// Summary of reductions to enemy health, in the negative format with false on every Add
        /// call. It has two researches, not the three of the enemy-offense and enemy-defense
        /// groups, and uses Health_Reduce effects.
        /// </summary>
        private void CreateEnemyHealthStatistics(UserCityStatisticHelper helper)
        {
            var group = CreateGroup();
            var total = 0d;
            ValueInfo personTableHeader = ValueInfo.PersentNegativeWithSign;

            var head = helper.CreateHead(group, Language.NewStrongholdStatistics.EnemyTroopHealth, 0d);
            total = helper.AddItemValue(BoostType.EnemyHealthTroopsFconomyBonus, group, personTableHeader, total, false);
            total = helper.AddResearchValue(ResearchType.DefensiveTraining_EnemyHpFadeBonus, group, personTableHeader, total, false);
            total = helper.AddResearchValue(ResearchType.RefinementTraining_EnemyHpFadeBonus, group, personTableHeader, total, false);
            total = helper.AddAllianceResearchValue(AllianceResearchType.EnemyTroopHealthDecrease_AllianceResearch, group, personTableHeader, total, false);
            total = helper.AddHeroSkillValues(HeroSkillsType.ToughnessPureFortress_HeroSkill, group, personTableHeader, total, false);
            total = helper.AddAllianceCityValue(BoostType.AllianceCity_ReduceEnemyHealthBonus, group, personTableHeader, total, false);
            total = helper.AddEffectsValues(EffectBonusType.Health_Reduce, Filter(), group, personTableHeader, total, false);
            total = helper.AddVipValue(BoostType.UltimateVIP, group, personTableHeader, total, false);
            
            head.Value = helper.FormatValue(total, personTableHeader);
            helper.CheckForAdvice(group, head);
        }
        #endregion
    }
}
