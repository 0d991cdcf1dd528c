/*
 * Builds one bonus row for a unit improvement at a given level: a label, an icon, a formatted
 * value string and, for some bonus kinds, scroll-bar fill fractions. On each refresh,
 * UpdateControls calls FillBonus. FillBonus reads the bonus at the current level, at the next
 * level (or the current one again when maxed) and at the maximum level, then passes all three to
 * FillValues. FillValues picks the text and icon by bonus kind and asks GetBonusValueType for a
 * display format. That call also sets IsScrollBar, which FillValues reads only afterwards. Xp and
 * Power values are scaled by a per-unit-type ratio fetched once in the constructor.
 */
using DictionaryInfo;
using Braredex.Vikings.Server.API.Dictionary;
using System.Text;
using UnityEngine;

public class GymImproveBonusItem : BonusBlockItem
{
    private readonly UnitImprove _unitImprove;
    private readonly int _level;
    private readonly ResearchBonusType _bonusType;
    /// <summary>
    /// True when the level is at or above MaxLevel. FillBonus then reuses the current level as the
    /// "next" one, so the shown difference is zero.
    /// </summary>
    private readonly bool _isMaxed;
    /// <summary>
    /// Multiplier applied to Xp, CounselorXp and Power bonuses only. Value bonuses are read
    /// unscaled.
    /// </summary>
    private readonly double _ratio;

    protected GymImproveBonusItem(UnitImprove unitImprove, int level, ResearchBonusType bonusType)
    {
        _unitImprove = unitImprove;
        _level = level;
        _bonusType = bonusType;
        _ratio = DataHelper.GetUnitImproveRatio(unitImprove.UnitType);
        _isMaxed = _unitImprove.MaxLevel <= _level;
    }

    protected override void UpdateControls()
    {
        base.UpdateControls();
        if (_unitImprove == null)
            return;
        FillBonus();
    }

    protected string GetPlusSign()
    {
        return "+";
    }

    protected string GetPlusColor()
    {
        return _helper.DefaultColor;
    }

    /// <summary>
    /// Builds a color-tagged string: the base number in the default color, then, for non-General
    /// types, the change to the next level in ImproveColor. A negative current value yields an
    /// empty string. Example: Percentage with value 5 and nextValue 7 gives 5 in the default color,
    /// followed by " + " and the difference 2 in the improve color.
    /// </summary>
    protected override string GetStringByValueType(float value, float nextValue, BonusValueType valueType, bool needPlus, bool needX = false)
    {
        if (value < 0)
            return string.Empty;
        var plus = needPlus
            ? GetPlusSign()
            : string.Empty;
        var add = nextValue > value
            ? " + "
            : " ";
        var x = needX ? "x" : string.Empty;
        var diff = nextValue - value;
        var sb = new StringBuilder();
        sb.AppendFormat("[{0}]", needPlus ? GetPlusColor() : _helper.DefaultColor);

        // General shows only the next-level value and never gets a difference segment, because of
        // the check below.
        var actualValue = valueType == BonusValueType.General
            ? nextValue
            : value;
        sb.AppendFormat("{0}{1}{2}", x, plus, Helper.FormatNumberWithSeparator(actualValue, ",", valueType == BonusValueType.Percentage));
        if (valueType == BonusValueType.Km)
        {
            sb.Append("KM");
        }
        sb.Append("[-]");
        // The Epsilon checks drop the difference segment when both levels give the same value (for
        // example when maxed) or when the next value is zero.
        if (valueType != BonusValueType.General
            && Mathf.Abs(diff) > Mathf.Epsilon
            && Mathf.Abs(nextValue) > Mathf.Epsilon)
        {
            sb.AppendFormat("[{0}]", _helper.ImproveColor);
            sb.AppendFormat(add + "{0}", Helper.FormatNumberWithSeparator(diff, " ", valueType == BonusValueType.Percentage));
            if (valueType == BonusValueType.Km)
            {
                sb.Append("KM");
            }
            sb.Append("[-]");
        }
        return sb.ToString();
    }

    /// <summary>
    /// Called only for the Text value type, with the next-level value. By default it produces no
    /// text.
    /// </summary>
    protected virtual string InitTextBonus(float value)
    {
        return string.Empty;
    }

    private void FillBonus()
    {
        var currentValue = GetBonusValue(_unitImprove, _level);
        var nextValue = GetBonusValue(_unitImprove, _isMaxed ? _level : _level + 1);
        var maxValue = GetBonusValue(_unitImprove, _unitImprove.MaxLevel);
        FillValues( currentValue, nextValue, maxValue);
    }

    /// <summary>
    /// Level 0 returns 0 without indexing Levels. Example: an Xp entry of 100 with a ratio of 1.5
    /// gives 150.
    /// </summary>
    private float GetBonusValue( UnitImprove improve, int level)
    {
        if (level == 0)
            return 0;
        switch (_bonusType)
        {
            case ResearchBonusType.Xp:
            case ResearchBonusType.CounselorXp:
                return (float)(improve.Levels[level].Xp * _ratio);

            case ResearchBonusType.Power:
                return (float)(improve.Levels[level].Power * _ratio);

            case ResearchBonusType.Value:
                return (float)improve.Levels[level].Value;

            default:
                return (float)improve.Levels[level].Value;
        }
    }

    /// <summary>
    /// Value bonuses take their label from the per-improvement short description, indexed by the
    /// improvement id. Unknown kinds get a visible placeholder naming the kind.
    /// </summary>
    private string GetBonusText()
    {
        switch (_bonusType)
        {
            case ResearchBonusType.Xp:
                return Language.RewardForBuildingsImprovement.HeroXp;

            case ResearchBonusType.CounselorXp:
                return Language.Advisor.ShamansExperience;

            case ResearchBonusType.Power:
                return Language.Researches_Dialog.Power;

            case ResearchBonusType.Value:
                return (string)Language.ValkyriesCitadel_Dialog.Researches_Description_Short[_unitImprove.Id];

            default:
                return "UNKNOWN " + _bonusType;
        }
    }

    private void FillValues(float currentValue, float nextValue, float maxValue)
    {
        BonusText = GetBonusText();
        SetIcon();
        // This call must come before the IsScrollBar check below, because it is what sets
        // IsScrollBar.
        var bonusValueType = GetBonusValueType(_bonusType, nextValue);
        if (bonusValueType != BonusValueType.None)
        {
            CurrentBonusValue = bonusValueType == BonusValueType.Text ? InitTextBonus(nextValue) : 
                GetStringByValueType(currentValue, nextValue, bonusValueType, bonusValueType == BonusValueType.General); 
        }
        if (!IsScrollBar) return;
        // Fill is a fraction of the max-level value. Example: current 10, next 15, max 30 gives
        // 0.33 and 0.5.
        CurrentBonusScrollValue = currentValue/maxValue;
        NextBonusScrollValue = nextValue/maxValue;
    }

    private void SetIcon()
    {
        switch (_bonusType)
        {
            case ResearchBonusType.Xp:
                BonusIconName = "icon_01_xp";
                break; 
            case ResearchBonusType.CounselorXp:
                BonusIconName = "icon_110_shaman_experience";
                break;
            case ResearchBonusType.Power:
                BonusIconName = "icon_02_power";
                break;
            case ResearchBonusType.Value:
                BonusIconName = "icon_119_upgrade_units";
                break;
            default:
                BonusIconName = string.Empty;
                break;
        }
    }

    /// <summary>
    /// Negative next value: None with no scroll bar. Xp, CounselorXp and Power: General with no
    /// scroll bar. Value: Percentage with a scroll bar. Other kinds: None, with IsScrollBar left as
    /// it was.
    /// </summary>
    private BonusValueType GetBonusValueType(ResearchBonusType researchType, float nextValue)
    {
        if (nextValue < 0)
        {
            IsScrollBar = false;
            return BonusValueType.None;
        }
        switch (researchType)
        {
            case ResearchBonusType.Xp:
            case ResearchBonusType.CounselorXp:
            case ResearchBonusType.Power:
                IsScrollBar = false;
                return BonusValueType.General;
            case ResearchBonusType.Value:
                return GetBonusValueTypeForImprove();
            default:
                return BonusValueType.None;
        }
    }

    private BonusValueType GetBonusValueTypeForImprove()
    {
        {
            IsScrollBar = true;
            return BonusValueType.Percentage;
        }
    }
}
