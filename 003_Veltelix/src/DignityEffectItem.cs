/*
 * Builds one row of a dignity's effect list from an effect bonus and a color flag given at
 * construction. When its controls are created, it fills the bound Text with the effect's localized
 * name and Value with the formatted bonus. With the flag set, the two bracketed color prefixes go
 * to the formatter. Without it, both prefix arguments are null. A null bonus leaves both
 * properties unset.
 */
using Data;
using EZData;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;

public class DignityEffectItem : DynamicControl
{
	private readonly EffectBonus _bonus;

	private readonly bool _withColor;

	private readonly Property<string> _privateTextProperty = new Property<string>();

	private readonly Property<string> _privateValueProperty = new Property<string>();

	public Property<string> TextProperty => _privateTextProperty;

	public string Text
	{
		get
		{
			return TextProperty.GetValue();
		}
		set
		{
			TextProperty.SetValue(value);
		}
	}

	public Property<string> ValueProperty => _privateValueProperty;

	public string Value
	{
		get
		{
			return ValueProperty.GetValue();
		}
		set
		{
			ValueProperty.SetValue(value);
		}
	}

	public DignityEffectItem(EffectBonus bonus, bool withColor)
		: base("Competitions/ThroneBattle/KingdomDignityInfo/DignityEffectItem")
	{
		_bonus = bonus;
		_withColor = withColor;
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		if (_bonus != null)
		{
			Text = LanguageHelper.GetEffectBonusName(_bonus.Effect);
			EffectBonus bonus = _bonus;
			string positivePrefix = (_withColor ? "[3E9823]" : null);
			Value = DataHelper.FormatEffectBonusValue(bonus, true, positivePrefix, _withColor ? "[ff0000]" : null);
		}
	}
}
