/*
 * One row of a system mail that lists a bonus: the given EffectBonus is kept until CreateControls,
 * which fills the bound name and value texts from it.
 */
using EZData;

/// <summary>
/// One bonus of the winner's title: its name and value.
/// </summary>
public class ThroneWinnerDignityBonusItemSystemMailControl : SystemCommonBlock
{
	private readonly EffectBonus _bonus;
	private readonly Property<string> _privateTextProperty = new Property<string>();
	private readonly Property<string> _privateValueProperty = new Property<string>();

	public ThroneWinnerDignityBonusItemSystemMailControl(EffectBonus bonus) : base("ThroneWinner/ThroneWinnerDignityBonusItemSystemMailControl")
	{
		// The bonus must be non-null, since CreateControls reads its Effect.
		_bonus = bonus;
	}

	public Property<string> TextProperty { get { return _privateTextProperty; } }

	public string Text
	{
		get { return TextProperty.GetValue(); }
		set { TextProperty.SetValue(value); }
	}

	public Property<string> ValueProperty { get { return _privateValueProperty; } }

	public string Value
	{
		get { return ValueProperty.GetValue(); }
		set { ValueProperty.SetValue(value); }
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		// The name depends only on the bonus's effect, while the value below uses the whole bonus.
		Text = LanguageHelper.GetEffectBonusName(_bonus.Effect);
		Value = DataHelper.FormatEffectBonusValue(_bonus, true);
	}
}
