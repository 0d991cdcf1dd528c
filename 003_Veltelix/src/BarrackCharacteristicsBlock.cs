/*
 * A unit-characteristics panel block that exposes bindable text, icon and flag properties and
 * fills the text ones for the unit whose id is stored in Data under "unitId". CreateControls fills
 * the localized labels, and UnitsUpdated computes the displayed values. UnitsUpdated looks the
 * unit up in CoreBase.Game.Dictionary.Units and adds up percentage bonuses from research, alliance
 * research, hero skills, hero armor, boosts, city skins, dignity and effects. Each sum is divided
 * by 100 to give a fraction. That fraction is then formatted either as "total (base±bonus)" for
 * attack, defence and health, or as a scaled number for upkeep, speed and capacity. Both methods
 * return early for UnitId.Invalid, leaving the properties as they were.
 */
using System;
using System.Linq;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using EZData;
using Braredex.Vikings.Server.API.Effects;
using UnityEngine;

public class BarrackCharacteristicsBlock : BaseBlock
{
    /// <summary>
    /// Each private Property&lt;T&gt; field is the single store behind a public pair: an
    /// XxxProperty getter that hands out the Property object for binding, and an Xxx accessor that
    /// reads and writes through it.
    /// </summary>
    private readonly Property<string> _privateCharacteristicsTextProperty = new Property<string>();

    private readonly Property<Texture2D> _privateAttackIconProperty = new Property<Texture2D>();

    private readonly Property<string> _privateAttackTextProperty = new Property<string>();

    private readonly Property<string> _privateAttackValueProperty = new Property<string>();

    private readonly Property<Texture2D> _privateHPIconProperty = new Property<Texture2D>();

    private readonly Property<string> _privateHPTextProperty = new Property<string>();

    private readonly Property<string> _privateHPValueProperty = new Property<string>();

    private readonly Property<Texture2D> _privateDefenceIconProperty = new Property<Texture2D>();

    private readonly Property<string> _privateDefenceTextProperty = new Property<string>();

    private readonly Property<string> _privateDefenceValueProperty = new Property<string>();

    private readonly Property<Texture2D> _privateMaintenanceCostIconProperty = new Property<Texture2D>();

    private readonly Property<Texture2D> _privateMaintenanceCostPriceIconProperty = new Property<Texture2D>();

    private readonly Property<string> _privateMaintenanceCostTextProperty = new Property<string>();

    private readonly Property<string> _privateMaintenanceCostValueProperty = new Property<string>();

    private readonly Property<Texture2D> _privateSpeedIconProperty = new Property<Texture2D>();

    private readonly Property<string> _privateSpeedTextProperty = new Property<string>();

    private readonly Property<string> _privateSpeedValueProperty = new Property<string>();

    /// <summary>
    /// MyPropertyProperty backs MyProperty, a texture that has no matching text or value property
    /// in this class.
    /// </summary>
    private readonly Property<Texture2D> _privateMyPropertyProperty = new Property<Texture2D>();

    private readonly Property<string> _privateCarryingCapacityTextProperty = new Property<string>();

    private readonly Property<string> _privateCarryingCapacityValueProperty = new Property<string>();

    private readonly Property<bool> _privateIsAttack1Property = new Property<bool>();

    private readonly Property<bool> _privateIsAttack2Property = new Property<bool>();

    private readonly Property<bool> _privateIsAttack3Property = new Property<bool>();

    private readonly Property<bool> _privateIsAttack4Property = new Property<bool>();

    private readonly Property<bool> _privateIsDefence1Property = new Property<bool>();

    private readonly Property<bool> _privateIsDefence2Property = new Property<bool>();

    private readonly Property<bool> _privateIsDefence3Property = new Property<bool>();

    private readonly Property<bool> _privateIsDefence4Property = new Property<bool>();

    private readonly Property<bool> _privateIsHP1Property = new Property<bool>();

    private readonly Property<bool> _privateIsHP2Property = new Property<bool>();

    private readonly Property<bool> _privateIsHP3Property = new Property<bool>();

    private readonly Property<bool> _privateIsHP4Property = new Property<bool>();

    /// <summary>
    /// The prefab path defaults to the barrack unit block and goes straight to BaseBlock, so a
    /// subclass or caller can load a different layout while reusing all the bindings and
    /// calculations below.
    /// </summary>
    public BarrackCharacteristicsBlock(String prefab = "BuildingsPanel/Barrack/Unit/BarrackUnitCharacteristicsBlock")
        : base(prefab)
    {
    }

    /// <summary>
    /// The same Property instance is returned on every call, so a view bound to it sees whatever
    /// CharacteristicsText later sets through SetValue.
    /// </summary>
    public Property<String> CharacteristicsTextProperty
    {
        get { return _privateCharacteristicsTextProperty; }
    }

    /// <summary>
    /// Reads and writes go through CharacteristicsTextProperty rather than a separate field, so the
    /// bound Property and this accessor can never disagree; the other text, icon and flag accessors
    /// in this class follow the same pattern.
    /// </summary>
    public String CharacteristicsText
    {
        get { return CharacteristicsTextProperty.GetValue(); }
        set { CharacteristicsTextProperty.SetValue(value); }
    }

    public Property<Texture2D> AttackIconProperty
    {
        get { return _privateAttackIconProperty; }
    }

    public Texture2D AttackIcon
    {
        get { return AttackIconProperty.GetValue(); }
        set { AttackIconProperty.SetValue(value); }
    }

    public Property<String> AttackTextProperty
    {
        get { return _privateAttackTextProperty; }
    }

    public String AttackText
    {
        get { return AttackTextProperty.GetValue(); }
        set { AttackTextProperty.SetValue(value); }
    }

    /// <summary>
    /// The ...Value strings are not set in CreateControls; UnitsUpdated fills them with formatted
    /// numbers, directly for upkeep, speed and capacity and through the overridable Fill methods
    /// for attack, defence and health.
    /// </summary>
    public Property<String> AttackValueProperty
    {
        get { return _privateAttackValueProperty; }
    }

    public String AttackValue
    {
        get { return AttackValueProperty.GetValue(); }
        set { AttackValueProperty.SetValue(value); }
    }

    public Property<Texture2D> HPIconProperty
    {
        get { return _privateHPIconProperty; }
    }

    public Texture2D HPIcon
    {
        get { return HPIconProperty.GetValue(); }
        set { HPIconProperty.SetValue(value); }
    }

    public Property<String> HPTextProperty
    {
        get { return _privateHPTextProperty; }
    }

    public String HPText
    {
        get { return HPTextProperty.GetValue(); }
        set { HPTextProperty.SetValue(value); }
    }

    public Property<String> HPValueProperty
    {
        get { return _privateHPValueProperty; }
    }

    public String HPValue
    {
        get { return HPValueProperty.GetValue(); }
        set { HPValueProperty.SetValue(value); }
    }

    public Property<Texture2D> DefenceIconProperty
    {
        get { return _privateDefenceIconProperty; }
    }

    public Texture2D DefenceIcon
    {
        get { return DefenceIconProperty.GetValue(); }
        set { DefenceIconProperty.SetValue(value); }
    }

    public Property<String> DefenceTextProperty
    {
        get { return _privateDefenceTextProperty; }
    }

    public String DefenceText
    {
        get { return DefenceTextProperty.GetValue(); }
        set { DefenceTextProperty.SetValue(value); }
    }

    public Property<String> DefenceValueProperty
    {
        get { return _privateDefenceValueProperty; }
    }

    public String DefenceValue
    {
        get { return DefenceValueProperty.GetValue(); }
        set { DefenceValueProperty.SetValue(value); }
    }

    /// <summary>
    /// Maintenance cost is the only row with two icons, the row icon and MaintenanceCostPriceIcon,
    /// alongside its text and value.
    /// </summary>
    public Property<Texture2D> MaintenanceCostIconProperty
    {
        get { return _privateMaintenanceCostIconProperty; }
    }

    public Texture2D MaintenanceCostIcon
    {
        get { return MaintenanceCostIconProperty.GetValue(); }
        set { MaintenanceCostIconProperty.SetValue(value); }
    }

    public Property<Texture2D> MaintenanceCostPriceIconProperty
    {
        get { return _privateMaintenanceCostPriceIconProperty; }
    }

    public Texture2D MaintenanceCostPriceIcon
    {
        get { return MaintenanceCostPriceIconProperty.GetValue(); }
        set { MaintenanceCostPriceIconProperty.SetValue(value); }
    }

    public Property<String> MaintenanceCostTextProperty
    {
        get { return _privateMaintenanceCostTextProperty; }
    }

    public String MaintenanceCostText
    {
        get { return MaintenanceCostTextProperty.GetValue(); }
        set { MaintenanceCostTextProperty.SetValue(value); }
    }

    public Property<String> MaintenanceCostValueProperty
    {
        get { return _privateMaintenanceCostValueProperty; }
    }

    public String MaintenanceCostValue
    {
        get { return MaintenanceCostValueProperty.GetValue(); }
        set { MaintenanceCostValueProperty.SetValue(value); }
    }

    public Property<Texture2D> SpeedIconProperty
    {
        get { return _privateSpeedIconProperty; }
    }

    public Texture2D SpeedIcon
    {
        get { return SpeedIconProperty.GetValue(); }
        set { SpeedIconProperty.SetValue(value); }
    }

    public Property<String> SpeedTextProperty
    {
        get { return _privateSpeedTextProperty; }
    }

    public String SpeedText
    {
        get { return SpeedTextProperty.GetValue(); }
        set { SpeedTextProperty.SetValue(value); }
    }

    public Property<String> SpeedValueProperty
    {
        get { return _privateSpeedValueProperty; }
    }

    public String SpeedValue
    {
        get { return SpeedValueProperty.GetValue(); }
        set { SpeedValueProperty.SetValue(value); }
    }

    public Property<Texture2D> MyPropertyProperty
    {
        get { return _privateMyPropertyProperty; }
    }

    public Texture2D MyProperty
    {
        get { return MyPropertyProperty.GetValue(); }
        set { MyPropertyProperty.SetValue(value); }
    }

    public Property<String> CarryingCapacityTextProperty
    {
        get { return _privateCarryingCapacityTextProperty; }
    }

    public String CarryingCapacityText
    {
        get { return CarryingCapacityTextProperty.GetValue(); }
        set { CarryingCapacityTextProperty.SetValue(value); }
    }

    public Property<String> CarryingCapacityValueProperty
    {
        get { return _privateCarryingCapacityValueProperty; }
    }

    public String CarryingCapacityValue
    {
        get { return CarryingCapacityValueProperty.GetValue(); }
        set { CarryingCapacityValueProperty.SetValue(value); }
    }

    public Property<Boolean> IsAttack1Property
    {
        get { return _privateIsAttack1Property; }
    }

    public Boolean IsAttack1
    {
        get { return IsAttack1Property.GetValue(); }
        set { IsAttack1Property.SetValue(value); }
    }

    public Property<Boolean> IsAttack2Property
    {
        get { return _privateIsAttack2Property; }
    }

    public Boolean IsAttack2
    {
        get { return IsAttack2Property.GetValue(); }
        set { IsAttack2Property.SetValue(value); }
    }

    public Property<Boolean> IsAttack3Property
    {
        get { return _privateIsAttack3Property; }
    }

    public Boolean IsAttack3
    {
        get { return IsAttack3Property.GetValue(); }
        set { IsAttack3Property.SetValue(value); }
    }

    public Property<Boolean> IsAttack4Property
    {
        get { return _privateIsAttack4Property; }
    }

    public Boolean IsAttack4
    {
        get { return IsAttack4Property.GetValue(); }
        set { IsAttack4Property.SetValue(value); }
    }

    public Property<Boolean> IsDefence1Property
    {
        get { return _privateIsDefence1Property; }
    }

    public Boolean IsDefence1
    {
        get { return IsDefence1Property.GetValue(); }
        set { IsDefence1Property.SetValue(value); }
    }

    public Property<Boolean> IsDefence2Property
    {
        get { return _privateIsDefence2Property; }
    }

    public Boolean IsDefence2
    {
        get { return IsDefence2Property.GetValue(); }
        set { IsDefence2Property.SetValue(value); }
    }
    public Property<Boolean> IsDefence3Property
    {
        get { return _privateIsDefence3Property; }
    }

    public Boolean IsDefence3
    {
        get { return IsDefence3Property.GetValue(); }
        set { IsDefence3Property.SetValue(value); }
    }
    public Property<Boolean> IsDefence4Property
    {
        get { return _privateIsDefence4Property; }
    }

    public Boolean IsDefence4
    {
        get { return IsDefence4Property.GetValue(); }
        set { IsDefence4Property.SetValue(value); }
    }

    public Property<Boolean> IsHP1Property
    {
        get { return _privateIsHP1Property; }
    }

    public Boolean IsHP1
    {
        get { return IsHP1Property.GetValue(); }
        set { IsHP1Property.SetValue(value); }
    }

    public Property<Boolean> IsHP2Property
    {
        get { return _privateIsHP2Property; }
    }

    public Boolean IsHP2
    {
        get { return IsHP2Property.GetValue(); }
        set { IsHP2Property.SetValue(value); }
    }

    public Property<Boolean> IsHP3Property
    {
        get { return _privateIsHP3Property; }
    }

    public Boolean IsHP3
    {
        get { return IsHP3Property.GetValue(); }
        set { IsHP3Property.SetValue(value); }
    }
    public Property<Boolean> IsHP4Property
    {
        get { return _privateIsHP4Property; }
    }

    public Boolean IsHP4
    {
        get { return IsHP4Property.GetValue(); }
        set { IsHP4Property.SetValue(value); }
    }

    /// <summary>
    /// Runs the base setup first and then fills only the static localized labels; the numeric
    /// values depend on live bonuses and are left to UnitsUpdated.
    /// </summary>
    protected override void CreateControls()
    {
        base.CreateControls();

        // "unitId" is the same Data key UnitsUpdated reads, so both methods always describe the
        // same unit.
        var unitId = Data.Get<UnitId>("unitId");

        // With no unit selected, the method returns before any label is written, and the labels
        // keep whatever values they already had.
        if (unitId == UnitId.Invalid)
            return;

        // The unit record is looked up before the labels are set, so a failing lookup stops the
        // method before any label changes.
        var unit = CoreBase.Game.Dictionary.Units[unitId];

        // The labels come from the Language table and do not depend on the unit itself.
        CharacteristicsText = Language.Units_Dialog.Characteristics;
        AttackText = Language.Units_Dialog.Attack;
        HPText = Language.Units_Dialog.Health;
        DefenceText = Language.Units_Dialog.Defence;
        MaintenanceCostText = Language.Units_Dialog.Maintenance;
        SpeedText = Language.Units_Dialog.Speed;
        CarryingCapacityText = Language.Units_Dialog.Capacity;
        if (!CoreBase.Game.Dictionary.AttackPriorities.ContainsKey(unit.Type))
            return;
    }

    /// <summary>
    /// The bonus is a fraction, not a percent: UnitsUpdated passes the summed percentage divided by
    /// 100, so 25% arrives as 0.25. Being virtual, a subclass can change how the attack row is
    /// formatted without touching the bonus sums.
    /// </summary>
    protected virtual void FillAttackValue(DictionaryInfo.Unit unit, float bonus)
        => AttackValue = GetMainCharacteristicValue(unit.Attack, bonus);

    /// <summary>
    /// Same contract as FillAttackValue, applied to the unit's Defence stat and the DefenceValue
    /// property.
    /// </summary>
    protected virtual void FillDefenceValue(DictionaryInfo.Unit unit, float bonus)
        => DefenceValue = GetMainCharacteristicValue(unit.Defence, bonus);

    /// <summary>
    /// Same contract as FillAttackValue, applied to the unit's Health stat and the HPValue
    /// property.
    /// </summary>
    protected virtual void FillHPValue(DictionaryInfo.Unit unit, float bonus)
        => HPValue = GetMainCharacteristicValue(unit.Health, bonus);

    /// <summary>
    /// Formats a stat as its boosted total, with the base and the signed bonus in parentheses when
    /// the bonus is non-zero. Example: value 120.4 with bonus 0.25 gives base 120 and bonus 30, so
    /// the result is "150 (120+30)". With bonus -0.1 the result is "108 (120-12)". With bonus 0 the
    /// result is "120".
    /// </summary>
    protected virtual String GetMainCharacteristicValue(float value, float bonus)
    {
        // The base is rounded before the bonus is derived, so the displayed base and bonus always
        // add up to the displayed total. Unity's RoundToInt sends .5 cases to the even integer,
        // for example 2.5 to 2.
        value = Mathf.RoundToInt(value);
        // The bonus is rounded on its own, so a small fraction can round to 0: value 3 with bonus
        // 0.1 gives 0.3, which becomes 0, and the plain total is shown.
        var bonusValue = Mathf.RoundToInt(value * bonus);
        var result = Helper.FormatNumberWithSeparator(value + bonusValue, ",");

        // A zero rounded bonus skips the parenthesized breakdown entirely.
        if (bonusValue == 0)
            return result;

        // The magnitude is formatted separately and the sign is written by hand, so a negative
        // bonus shows as "-12" rather than "+-12".
        var bonusAbsValue = Helper.FormatNumberWithSeparator(Math.Abs(bonusValue), ",");
        return $"{result} ({Helper.FormatNumberWithSeparator(value, ",")}{(bonusValue < 0 ? "-" : "+")}{bonusAbsValue})";
    }

    /// <summary>
    /// Recomputes every numeric value from the unit's base stats plus the current player's bonus
    /// sources; each sum is in percent and is divided by percentDivider before use.
    /// </summary>
    protected override void UnitsUpdated()
    {
        base.UnitsUpdated();

        // Returns early for UnitId.Invalid, like CreateControls, leaving all value strings
        // unchanged.
        var unitId = Data.Get<UnitId>("unitId");
        if (unitId == UnitId.Invalid)
            return;

        var unit = CoreBase.Game.Dictionary.Units[unitId];
        // isMyUnit is 1 or 0 and multiplies the upkeep, speed and capacity bonuses, so for a unit
        // that is not the player's these three rows show base values. The attack, defence and
        // health sums are not multiplied by it.
        var isMyUnit = Data.Get<bool>("isMyUnit") ? 1 : 0;
        const int percentDivider = 100;

        // Upkeep is multiplied by 3600 before display, and the result is labelled with
        // FoodPerHour.
        var suBase = 3600 * unit.Upkeep;

        // The food reduction bonus is a percentage and is zeroed for units that are not the
        // player's through isMyUnit.
        var usageBonus = DataHelper.GetUsageReduceFoodBonus() * isMyUnit;
        // The reduction is turned into a negative fraction capped at -1, so upkeep is scaled by (1
        // - reduction) and cannot go below zero. Example: suBase 36 with a 25% reduction gives 36
        // * 0.75 = 27. A 150% reduction is capped to a factor of 0, which gives "0".
        MaintenanceCostValue = $"{GetAdditionalCharacteristicValueFloat(suBase, -Math.Min(usageBonus / percentDivider, 1f))} {Language.Units_Dialog.FoodPerHour}";

        var speedBonus = 0f
            + DataHelper.GetBoostBonus(BoostType.BoostInstantMarchUnitSpeedFactor)
            + DataHelper.GetBoostBonus(BoostType.BoostMarchSpeedPercent)
            + DataHelper.GetDignityBonus(BoostType.BoostMarchSpeedUnitSpeedUpgradesDecreasePercent)
            - DataHelper.GetDignityBonus(BoostType.BoostMarchSpeedUnitUpgradesDecreaseReduceSpeedPercent)
            // March speed
            + DataHelper.GetUserResearchValuesSum(ResearchType.MarchSpeed_1, ResearchType.MarchSpeed_5)
            + DataHelper.GetUnitTierMarchSpeedBonus(unit.Tier)
            + (float)DataHelper.GetAllianceCityResearchValue(AllianceResearchType.ExtraMarchSpeedPercent)
            + (unit.Type == UnitType.Paladin
                ? DataHelper.GetUserResearchValuesSum(ResearchType.Horse_Cavalry, ResearchType.Horse_Cavalry_2, ResearchType.Horse_Paladin)
                : 0f)
            + DataHelper.GetHeroArmorBonus(CharacterType.MarchSpeed)
            + DataHelper.GetHeroBonusValue(HeroSkillsType.SpeedOfMoving)
            + DataHelper.GetCitySkinBoost(BoostType.BoostMarchSpeedPercentSkin)
            + (float)DataHelper.GetAllEffectsBonusValue(EffectBonusType.MarchSpeed);
        // Converts the summed speed percentage to a fraction, or to 0 for a unit that is not the
        // player's. Example: a total of 30 gives 0.3, so SpeedClient 10 is shown as 13. The
        // dignity speed-reduce term was subtracted from the sum, so the total can be negative and
        // lower the shown speed.
        speedBonus = speedBonus * isMyUnit / percentDivider;
        SpeedValue = GetAdditionalCharacteristicValueFloat(unit.SpeedClient, speedBonus);

        var carryingCapacityBonus = 0f
            + DataHelper.GetUserResearchValue(ResearchType.MarchCapacity)
            + DataHelper.GetHeroArmorBonus(CharacterType.MarchCapacity)
            + DataHelper.GetHeroBonusValue(HeroSkillsType.MarchMoreCapacity)
            + DataHelper.GetBoostBonus(BoostType.BoostMarchIncreaseCapacityPercent)
            + (float)DataHelper.GetAllEffectsBonusValue<DictionaryInfo.MarchEffect>(EffectBonusType.MarchCapacity, EffectRole.Attacker, null, e => e.MarchType == MarchType.Attack);
        // The capacity sum counts only march-capacity effects whose MarchType is Attack, and it is
        // zeroed for a unit that is not the player's in the same way as speed.
        carryingCapacityBonus = carryingCapacityBonus * isMyUnit / percentDivider;

        // Capacity is the only value truncated to two decimals. Example: Capacity 50 with bonus
        // 0.1234 gives 56.17..., and flooring ×100/100 shows 56.17.
        CarryingCapacityValue = GetAdditionalCharacteristicValueFloat(unit.Capacity, carryingCapacityBonus, true, true);

        // attackBonus
        var attackBonus = 0f
            + AttackResearchBonus(unit.Type)
            + AttackResearchBonus(unit.Tier)
            + AttackResearchBonus(unit.Id)
            + (float)AttackAllianceResearchBonus(unit.Type)
            + AttackHeroBonus(unit.Type)
            + DataHelper.GetHeroBonusValue(HeroSkillsType.Attacker_GrandMaster)
            + AttackArmorBonus(unit.Type)
            + DataHelper.GetHeroArmorBonus(CharacterType.AttackType_Mucsle)
            + DataHelper.GetUserResearchValuesSum(ResearchType.AttackUnits, ResearchType.AttackUnits_3)
            + DataHelper.GetBoostBonus(BoostType.TrainingSpeedUnit)
            + DataHelper.GetCitySkinBoost(BoostType.BoostAttackAndDefencePercentSkin)
            + DataHelper.GetBoostBonus(BoostType.BoostIncreaseTroopAttackAndDefenceFactor)
            + DataHelper.GetDignityAttackBonus(unit)
            + GetCurrentCityEffectsBonusValue(EffectBonusType.UnitAttack, unit);
        // The attack sum has no isMyUnit factor, so the same bonuses appear whoever owns the unit.
        // Example: a sum of 25 becomes 0.25, so Attack 120 is shown as "150 (120+30)".
        FillAttackValue(unit, attackBonus / percentDivider);

        // defenceBonus
        var defenceBonus = 0f
            + DefenceResearchBonus(unit.Type)
            + DefenceResearchBonus(unit.Tier)
            + DefenceResearchBonus(unit.Id)
            + (float)DefenceAllianceResearchBonus(unit.Type)
            + DefenceSkillBonus(unit.Type)
            + DataHelper.GetHeroBonusValue(HeroSkillsType.Defence_Mastery)
            + DefenceArmorBonus(unit.Type)
            + DataHelper.GetHeroArmorBonus(CharacterType.DefenceType_Mucsle)
            + DataHelper.GetUserResearchValuesSum(ResearchType.DefenceUnits, ResearchType.DefenceUnits_3)
            + DataHelper.GetBoostBonus(BoostType.TrainingSpeedUnitDefence)
            + DataHelper.GetCitySkinBoost(BoostType.BoostAttackAndDefencePercentSkin2)
            + DataHelper.GetBoostBonus(BoostType.BoostIncreaseTroopDefenceFactor)
            + DataHelper.GetDignityDefenceBonus(unit)
            + GetCurrentCityEffectsBonusValue(EffectBonusType.UnitDefence, unit);
        // The defence sum mirrors the attack sum, using the defence-specific research, skill,
        // armor, boost and effect sources, and is passed to FillDefenceValue as a fraction.
        FillDefenceValue(unit, defenceBonus / percentDivider);

        // hpBonus
        var hpBonus = 0f
            + HealthResearchBonus(unit.Type)
            + HealthResearchBonus(unit.Tier)
            + HealthResearchBonus(unit.Id)
            + HealthArmorBonus(unit.Type)
            + DataHelper.GetHeroArmorBonus(CharacterType.HealthType_Muscle)
            + DataHelper.GetHeroBonusValue(HeroSkillsType.Life_Brutality)
            + HealthSkillBonus(unit.Type)
            + DataHelper.GetUserResearchValuesSum(ResearchType.HitPoints, ResearchType.HitPoints_3, ResearchType.HitPoints_4)
            + DataHelper.GetBoostBonus(BoostType.TrainingSpeedUnitLife)
            + DataHelper.GetCitySkinBoost(BoostType.BoostHealthPercentSkin)
            + DataHelper.GetDignityHealthBonus(unit)
            + GetCurrentCityEffectsBonusValue(EffectBonusType.UnitHealth, unit);
        // The health sum has no alliance research term, unlike attack and defence; it is passed to
        // FillHPValue as a fraction.
        FillHPValue(unit, hpBonus / percentDivider);
    }

    /// <summary>
    /// Sums battle-effect bonuses of the given type that apply to this unit in general. It keeps
    /// only effects for the Defender side that are not limited by location types, location kind,
    /// opposing unit type or march types. An effect's unit type and tier must each match the unit
    /// or be Undefined, so Undefined means it applies to every unit. Example: an Infantry-only
    /// effect is counted for Infantry and not for Archer.
    /// </summary>
    private static float GetCurrentCityEffectsBonusValue(EffectBonusType bonusType, DictionaryInfo.Unit unit)
    {
        return (float)DataHelper.GetAllEffectsBonusValue<DictionaryInfo.BattleEffect>(
            bonusType,
            EffectRole.Attacker,
            null,
            e => e.BattlePartySide == BattlePartySide.Defender &&
                 e.LocationTypes.Length == 0 &&
                 e.LocationKind == LocationKind.Undefined &&
                 (e.UnitType == unit.Type || e.UnitType == UnitType.Undefined) &&
                 (e.UnitTier == unit.Tier || e.UnitTier == UnitTier.Undefined) &&
                 e.OppositeUnitType == UnitType.Undefined &&
                 e.MarchTypes.Length == 0);
    }

    /// <summary>
    /// Maps each of the six unit types to its attack hero skill; any other type gets no hero attack
    /// bonus.
    /// </summary>
    private static float AttackHeroBonus(UnitType ut)
    {
        switch (ut)
        {
            case UnitType.Archer:
                return DataHelper.GetHeroBonusValue(HeroSkillsType.Archer);
            case UnitType.Infantry:
                return DataHelper.GetHeroBonusValue(HeroSkillsType.Infantry);
            case UnitType.Cavalry:
                return DataHelper.GetHeroBonusValue(HeroSkillsType.Cavalry);
            case UnitType.Spearman:
                return DataHelper.GetHeroBonusValue(HeroSkillsType.Spearman);
            case UnitType.Scout:
                return DataHelper.GetHeroBonusValue(HeroSkillsType.Scout);
            case UnitType.Paladin:
                return DataHelper.GetHeroBonusValue(HeroSkillsType.Paladin);
            default:
                return 0f;
        }
    }

    /// <summary>
    /// The defence hero skills are the "_1" variants of the attack skills, with the same six-type
    /// mapping and a 0 default.
    /// </summary>
    private static float DefenceSkillBonus(UnitType unitType)
    {
        switch (unitType)
        {
            case UnitType.Archer:
                return DataHelper.GetHeroBonusValue(HeroSkillsType.Archer_1);
            case UnitType.Infantry:
                return DataHelper.GetHeroBonusValue(HeroSkillsType.Infantry_1);
            case UnitType.Cavalry:
                return DataHelper.GetHeroBonusValue(HeroSkillsType.Cavalry_1);
            case UnitType.Spearman:
                return DataHelper.GetHeroBonusValue(HeroSkillsType.Spearman_1);
            case UnitType.Scout:
                return DataHelper.GetHeroBonusValue(HeroSkillsType.Scout_1);
            case UnitType.Paladin:
                return DataHelper.GetHeroBonusValue(HeroSkillsType.Paladin_1);
            default:
                return 0f;
        }
    }

    /// <summary>
    /// The health hero skills are the "_2" variants, with the same six-type mapping and a 0
    /// default.
    /// </summary>
    private static float HealthSkillBonus(UnitType unitType)
    {
        switch (unitType)
        {
            case UnitType.Archer:
                return DataHelper.GetHeroBonusValue(HeroSkillsType.Archer_2);
            case UnitType.Infantry:
                return DataHelper.GetHeroBonusValue(HeroSkillsType.Infantry_2);
            case UnitType.Cavalry:
                return DataHelper.GetHeroBonusValue(HeroSkillsType.Cavalry_2);
            case UnitType.Spearman:
                return DataHelper.GetHeroBonusValue(HeroSkillsType.Spearman_2);
            case UnitType.Scout:
                return DataHelper.GetHeroBonusValue(HeroSkillsType.Scout_2);
            case UnitType.Paladin:
                return DataHelper.GetHeroBonusValue(HeroSkillsType.Paladin_2);
            default:
                return 0f;
        }
    }

    /// <summary>
    /// Hero armor attack bonus per unit type from the matching Places_..._Attack slot; unlisted
    /// types give 0.
    /// </summary>
    private static float AttackArmorBonus(UnitType ut)
    {
        switch (ut)
        {
            case UnitType.Archer:
                return DataHelper.GetHeroArmorBonus(CharacterType.Places_Archer_Attack);
            case UnitType.Infantry:
                return DataHelper.GetHeroArmorBonus(CharacterType.Places_Infantry_Attack);
            case UnitType.Cavalry:
                return DataHelper.GetHeroArmorBonus(CharacterType.Places_Cavalry_Attack);
            case UnitType.Spearman:
                return DataHelper.GetHeroArmorBonus(CharacterType.Places_Spearman_Attack);
            case UnitType.Scout:
                return DataHelper.GetHeroArmorBonus(CharacterType.Places_Scout_Attack);
            case UnitType.Paladin:
                return DataHelper.GetHeroArmorBonus(CharacterType.Places_Paladin_Attack);
            default:
                return 0f;
        }
    }

    /// <summary>
    /// Defence counterpart of AttackArmorBonus, using the Places_..._Defence slots.
    /// </summary>
    private static float DefenceArmorBonus(UnitType ut)
    {
        switch (ut)
        {
            case UnitType.Archer:
                return DataHelper.GetHeroArmorBonus(CharacterType.Places_Archer_Defence);
            case UnitType.Infantry:
                return DataHelper.GetHeroArmorBonus(CharacterType.Places_Infantry_Defence);
            case UnitType.Cavalry:
                return DataHelper.GetHeroArmorBonus(CharacterType.Places_Cavalry_Defence);
            case UnitType.Spearman:
                return DataHelper.GetHeroArmorBonus(CharacterType.Places_Spearman_Defence);
            case UnitType.Scout:
                return DataHelper.GetHeroArmorBonus(CharacterType.Places_Scout_Defence);
            case UnitType.Paladin:
                return DataHelper.GetHeroArmorBonus(CharacterType.Places_Paladin_Defence);
            default:
                return 0f;
        }
    }

    /// <summary>
    /// Health counterpart, using the Places_..._Life slots.
    /// </summary>
    private static float HealthArmorBonus(UnitType ut)
    {
        switch (ut)
        {
            case UnitType.Archer:
                return DataHelper.GetHeroArmorBonus(CharacterType.Places_Archer_Life);
            case UnitType.Infantry:
                return DataHelper.GetHeroArmorBonus(CharacterType.Places_Infantry_Life);
            case UnitType.Cavalry:
                return DataHelper.GetHeroArmorBonus(CharacterType.Places_Cavalry_Life);
            case UnitType.Spearman:
                return DataHelper.GetHeroArmorBonus(CharacterType.Places_Spearman_Life);
            case UnitType.Scout:
                return DataHelper.GetHeroArmorBonus(CharacterType.Places_Scout_Life);
            case UnitType.Paladin:
                return DataHelper.GetHeroArmorBonus(CharacterType.Places_Paladin_Life);
            default:
                return 0f;
        }
    }

    /// <summary>
    /// Type-wide attack research. The research suffix does not follow the case order, for example
    /// Archer maps to _2 and Cavalry to _1, so each case must be edited individually. Paladin alone
    /// sums two research entries.
    /// </summary>
    private static float AttackResearchBonus(UnitType ut)
    {
        switch (ut)
        {
            case UnitType.Archer:
                return DataHelper.GetUserResearchValue(ResearchType.AttackUnits_2);
            case UnitType.Infantry:
                return DataHelper.GetUserResearchValue(ResearchType.AttackUnits_6);
            case UnitType.Cavalry:
                return DataHelper.GetUserResearchValue(ResearchType.AttackUnits_1);
            case UnitType.Spearman:
                return DataHelper.GetUserResearchValue(ResearchType.AttackUnits_4);
            case UnitType.Scout:
                return DataHelper.GetUserResearchValue(ResearchType.AttackUnits_8);
            case UnitType.Paladin:
                return DataHelper.GetUserResearchValuesSum(ResearchType.AttackPaladin, ResearchType.AttackPaladin_1);
            default:
                return 0f;
        }
    }

    /// <summary>
    /// Tier-wide attack research: Basic through Legend map to AttackTiers_1 through _5, and any
    /// other tier gives 0.
    /// </summary>
    private static float AttackResearchBonus(UnitTier ut)
    {
        switch (ut)
        {
            case UnitTier.Basic:
                return DataHelper.GetUserResearchValue(ResearchType.AttackTiers_1);
            case UnitTier.Advanced:
                return DataHelper.GetUserResearchValue(ResearchType.AttackTiers_2);
            case UnitTier.Elite:
                return DataHelper.GetUserResearchValue(ResearchType.AttackTiers_3);
            case UnitTier.Champion:
                return DataHelper.GetUserResearchValue(ResearchType.AttackTiers_4);
            case UnitTier.Legend:
                return DataHelper.GetUserResearchValue(ResearchType.AttackTiers_5);
            default:
                return 0f;
        }
    }

    /// <summary>
    /// Only the _1 unit id of each line has a unit-specific attack research. Every other id falls
    /// to the default and contributes 0, leaving type and tier research as its only research terms.
    /// </summary>
    private static float AttackResearchBonus(UnitId ut)
    {
        switch (ut)
        {
            case UnitId.Archer_1:
                return DataHelper.GetUserResearchValue(ResearchType.AttackArchers);
            case UnitId.Cavalry_1:
                return DataHelper.GetUserResearchValue(ResearchType.AttackCavalry);
            case UnitId.Infantry_1:
                return DataHelper.GetUserResearchValue(ResearchType.AttackInfantry);
            case UnitId.Scout_1:
                return DataHelper.GetUserResearchValue(ResearchType.AttackScouts);
            case UnitId.Spearman_1:
                return DataHelper.GetUserResearchValue(ResearchType.AttackSpearmen);
            case UnitId.Paladin_1:
                return DataHelper.GetUserResearchValue(ResearchType.AttackPaladins);
            default:
                return 0f;
        }
    }

    /// <summary>
    /// Alliance research values are double; UnitsUpdated casts the result to float before adding it
    /// to the float sum.
    /// </summary>
    private static double AttackAllianceResearchBonus(UnitType ut)
    {
        switch (ut)
        {
            case UnitType.Archer:
                return DataHelper.GetAllianceCityResearchValue(AllianceResearchType.ExtraArcherAttackPercent);
            case UnitType.Cavalry:
                return DataHelper.GetAllianceCityResearchValue(AllianceResearchType.ExtraCavalryAttackPercent);
            case UnitType.Infantry:
                return DataHelper.GetAllianceCityResearchValue(AllianceResearchType.ExtraInfantryAttackPercent);
            case UnitType.Scout:
                return DataHelper.GetAllianceCityResearchValue(AllianceResearchType.ExtraScoutAttackPercent);
            case UnitType.Spearman:
                return DataHelper.GetAllianceCityResearchValue(AllianceResearchType.ExtraSpearmanAttackPercent);
            case UnitType.Paladin:
                return DataHelper.GetAllianceCityResearchValue(AllianceResearchType.ExtraPaladinAttackPercent);
            default:
                return 0;
        }
    }

    /// <summary>
    /// Defence counterpart of the type-wide attack research, with the same suffix-per-type mapping
    /// and the Paladin two-entry sum.
    /// </summary>
    private static float DefenceResearchBonus(UnitType ut)
    {
        switch (ut)
        {
            case UnitType.Archer:
                return DataHelper.GetUserResearchValue(ResearchType.DefenceUnits_2);
            case UnitType.Infantry:
                return DataHelper.GetUserResearchValue(ResearchType.DefenceUnits_6);
            case UnitType.Cavalry:
                return DataHelper.GetUserResearchValue(ResearchType.DefenceUnits_1);
            case UnitType.Spearman:
                return DataHelper.GetUserResearchValue(ResearchType.DefenceUnits_4);
            case UnitType.Scout:
                return DataHelper.GetUserResearchValue(ResearchType.DefenceUnits_8);
            case UnitType.Paladin:
                return DataHelper.GetUserResearchValuesSum(ResearchType.DefencePaladin, ResearchType.DefencePaladin_1);
            default:
                return 0f;
        }
    }

    /// <summary>
    /// Tier-wide defence research, from DefenceTiers_1 through _5.
    /// </summary>
    private static float DefenceResearchBonus(UnitTier ut)
    {
        switch (ut)
        {
            case UnitTier.Basic:
                return DataHelper.GetUserResearchValue(ResearchType.DefenceTiers_1);
            case UnitTier.Advanced:
                return DataHelper.GetUserResearchValue(ResearchType.DefenceTiers_2);
            case UnitTier.Elite:
                return DataHelper.GetUserResearchValue(ResearchType.DefenceTiers_3);
            case UnitTier.Champion:
                return DataHelper.GetUserResearchValue(ResearchType.DefenceTiers_4);
            case UnitTier.Legend:
                return DataHelper.GetUserResearchValue(ResearchType.DefenceTiers_5);
            default:
                return 0f;
        }
    }

    /// <summary>
    /// Unit-specific defence research, limited to the _1 unit ids like its attack counterpart.
    /// </summary>
    private static float DefenceResearchBonus(UnitId ut)
    {
        switch (ut)
        {
            case UnitId.Archer_1:
                return DataHelper.GetUserResearchValue(ResearchType.DefenceArchers);
            case UnitId.Cavalry_1:
                return DataHelper.GetUserResearchValue(ResearchType.DefenceCavalry);
            case UnitId.Infantry_1:
                return DataHelper.GetUserResearchValue(ResearchType.DefenceInfantry);
            case UnitId.Scout_1:
                return DataHelper.GetUserResearchValue(ResearchType.DefenceScouts);
            case UnitId.Spearman_1:
                return DataHelper.GetUserResearchValue(ResearchType.DefenceSpearmen);
            case UnitId.Paladin_1:
                return DataHelper.GetUserResearchValue(ResearchType.DefencePaladins);
            default:
                return 0f;
        }
    }

    /// <summary>
    /// Alliance defence research per type, returned as double and cast at the call site.
    /// </summary>
    private static double DefenceAllianceResearchBonus(UnitType ut)
    {
        switch (ut)
        {
            case UnitType.Archer:
                return DataHelper.GetAllianceCityResearchValue(AllianceResearchType.ExtraArcherDefencePercent);
            case UnitType.Cavalry:
                return DataHelper.GetAllianceCityResearchValue(AllianceResearchType.ExtraCavalryDefencePercent);
            case UnitType.Infantry:
                return DataHelper.GetAllianceCityResearchValue(AllianceResearchType.ExtraInfantryDefencePercent);
            case UnitType.Scout:
                return DataHelper.GetAllianceCityResearchValue(AllianceResearchType.ExtraScoutDefencePercent);
            case UnitType.Spearman:
                return DataHelper.GetAllianceCityResearchValue(AllianceResearchType.ExtraSpearmanDefencePercent);
            case UnitType.Paladin:
                return DataHelper.GetAllianceCityResearchValue(AllianceResearchType.ExtraPaladinDefencePercent);
            default:
                return 0;
        }
    }

    /// <summary>
    /// Only Paladin has a type-wide health research; the other five types return 0 through explicit
    /// cases, and unlisted types return 0 through the default.
    /// </summary>
    private static float HealthResearchBonus(UnitType ut)
    {
        switch (ut)
        {
            case UnitType.Archer:
                return 0;
            case UnitType.Infantry:
                return 0;
            case UnitType.Cavalry:
                return 0;
            case UnitType.Spearman:
                return 0;
            case UnitType.Scout:
                return 0;
            case UnitType.Paladin:
                return DataHelper.GetUserResearchValue(ResearchType.HitPoints_Paladin);
            default:
                return 0f;
        }
    }

    /// <summary>
    /// Tier-wide health research, from HitPointsTiers_1 through _5.
    /// </summary>
    private static float HealthResearchBonus(UnitTier ut)
    {
        switch (ut)
        {
            case UnitTier.Basic:
                return DataHelper.GetUserResearchValue(ResearchType.HitPointsTiers_1);
            case UnitTier.Advanced:
                return DataHelper.GetUserResearchValue(ResearchType.HitPointsTiers_2);
            case UnitTier.Elite:
                return DataHelper.GetUserResearchValue(ResearchType.HitPointsTiers_3);
            case UnitTier.Champion:
                return DataHelper.GetUserResearchValue(ResearchType.HitPointsTiers_4);
            case UnitTier.Legend:
                return DataHelper.GetUserResearchValue(ResearchType.HitPointsTiers_5);
            default:
                return 0f;
        }
    }

    /// <summary>
    /// Unit-specific health research for the _1 unit ids only.
    /// </summary>
    private static float HealthResearchBonus(UnitId ut)
    {
        switch (ut)
        {
            case UnitId.Archer_1:
                return DataHelper.GetUserResearchValue(ResearchType.HitpointsArchers);
            case UnitId.Cavalry_1:
                return DataHelper.GetUserResearchValue(ResearchType.HitpointsCavalry);
            case UnitId.Infantry_1:
                return DataHelper.GetUserResearchValue(ResearchType.HitpointsInfantry);
            case UnitId.Scout_1:
                return DataHelper.GetUserResearchValue(ResearchType.HitpointsScouts);
            case UnitId.Spearman_1:
                return DataHelper.GetUserResearchValue(ResearchType.HitpointsSpearman);
            case UnitId.Paladin_1:
                return DataHelper.GetUserResearchValue(ResearchType.HitpointsPaladins);
            default:
                return 0f;
        }
    }

    /// <summary>
    /// Scales value by a bonus fraction: it multiplies by (1 + bonus) when mul is true and divides
    /// by it otherwise. Example: 10 with bonus 0.25 gives 12.5 when multiplying and 8 when
    /// dividing. A bonus of -1 makes the factor 0; when dividing, double arithmetic then yields
    /// infinity, or NaN when value is also 0.
    /// </summary>
    private static string GetAdditionalCharacteristicValueFloat(float value, float bonus, bool mul = true, bool floor = false)
    {
        // The arithmetic is done in double, so the float inputs are widened before the factor is
        // applied.
        double calculatedValue = mul ? value * (1d + bonus) : value / (1d + bonus);
        // Flooring at two decimals always rounds toward negative infinity, so 56.179 shows as
        // 56.17 and -1.005 shows as -1.01.
        if (floor)
            calculatedValue = Math.Floor(calculatedValue * 100) / 100;
        // The formatted number uses "," as the separator, matching GetMainCharacteristicValue.
        return Helper.FormatNumberWithSeparator(calculatedValue, ",");
    }
}
