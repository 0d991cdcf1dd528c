/*
 * Builds one row of a hero stats list. The constructor picks a sign and a suffix from the kind of
 * key it gets, then formats the value with FormatValue. Text, Value and CategoryIndex are exposed
 * both as plain properties and as EZData Property objects, which the UI binds to.
 */
using EZData;
using Braredex.Vikings.Server.API.Dictionary;

public class HeroCharacteristicsItem : DynamicControl
{
    private readonly Property<string> _privateTextProperty = new Property<string>();
    private readonly Property<string> _privateValueProperty = new Property<string>();
    private readonly Property<int> _privateCategoryIndexProperty = new Property<int>();

    /// <summary>
    /// Stays null for the two time-based characteristics, because the "time" branch of FormatValue
    /// never reads it.
    /// </summary>
    protected string _sign;
    /// <summary>
    /// Holds either a unit that is appended to the number, or one of the markers "%" and "time"
    /// that FormatValue switches on.
    /// </summary>
    protected string _suffix;

    public HeroCharacteristicsItem(object key, string text, double value, string prefab = "Hero/HeroCharacteristicsItem") : base(prefab)
    {
        Text = text;

        if (key is HeroSkillsType)
        {
            var skillsType = (HeroSkillsType) key;
            _sign = DataHelper.IsPositiveHeroSkillValue(skillsType) ? "+" : "-";
            _suffix = LanguageHelper.GetHeroSkillSuffix(skillsType);
        }
        else if (key is DataHelper.BonusInfo)
        {
            var valueInfo = DataHelper.GetValueInfoForEffectBonus(((DataHelper.BonusInfo) key).Effect, true);
            _sign = valueInfo.IsPositive ? "+" : "-";
            _suffix = valueInfo.Suffix;
        }
        else
        {
            // Any key that is neither a skill type nor a bonus info is unboxed as CharacterType,
            // so a key of any other type throws here.
            var characteristicType = (CharacterType) key;
            if (characteristicType == CharacterType.MysticalForceRecoveryTime ||
                characteristicType == CharacterType.DurationToCastFreeFireball)
            {
                // This is a marker only: the value is shown as a duration, and this text is not
                // appended.
                _suffix = "time";
            }
            else
            {
                _sign = DataHelper.IsPositiveCharacterValue(characteristicType) ? "+" : "-";
                _suffix = "%";
            }
        }

        // This must run after _sign and _suffix are set, because FormatValue reads both.
        Value = FormatValue(value);
    }

    public Property<string> TextProperty
    {
        get { return _privateTextProperty; }
    }

    public string Text
    {
        get { return TextProperty.GetValue(); }
        set { TextProperty.SetValue(value); }
    }

    public Property<string> ValueProperty
    {
        get { return _privateValueProperty; }
    }

    public string Value
    {
        get { return ValueProperty.GetValue(); }
        set { ValueProperty.SetValue(value); }
    }

    public Property<int> CategoryIndexProperty
    {
        get { return _privateCategoryIndexProperty; }
    }

    public int CategoryIndex
    {
        get { return CategoryIndexProperty.GetValue(); }
        set { CategoryIndexProperty.SetValue(value); }
    }

    protected string FormatValue(double value)
    {
        // A skill or bonus suffix that equals "%" or "time" also takes that branch.
        switch (_suffix)
        {
            case "%":
                return string.Format("{0}{1}", _sign, Helper.FormatNumberWithSeparator(value, ",", true));
            case "time":
                return Helper.SecondsToStringWithoutEmptyValues(value, " ");
            default:
                // The output is the sign, then the separated number, then the suffix as given.
                return string.Format("{0}{1}{2}", _sign, Helper.FormatNumberWithSeparator(value, ",", false), _suffix);
        }
    }
}
