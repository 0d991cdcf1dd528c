/*
 * When its controls are created, builds one text from every material boost of the given armor,
 * with one "type value" line per boost.
 */
using System.Text;
using DictionaryInfo;
using EZData;

/// <summary>
/// The bonuses of the armor a workshop draft makes, one line per bonus.
/// </summary>
public class AllianceCityRecipeBoosts : DynamicControl
{
	private readonly Armor _armor;
	private readonly HintControl _hint;
	private readonly Property<string> _privateTextProperty = new Property<string>();

	public AllianceCityRecipeBoosts(Armor armor, HintControl hint) : base("AlliancnceCityRecipe/AllianceCityRecipeBoosts")
	{
		_armor = armor;
		_hint = hint;
	}

	public Property<string> TextProperty { get { return _privateTextProperty; } }
	public string Text { get { return TextProperty.GetValue(); } set { TextProperty.SetValue(value); } }

	protected override void CreateControls()
	{
		base.CreateControls();
		var text = new StringBuilder();
		// Boosts are listed material by material, in the dictionary's order.
		foreach (var boosts in _armor.MaterialBoosts.Values)
		{
			foreach (var boost in boosts)
			{
				text.Append(boost.Type).Append(' ').Append(boost.Value).Append('\n');
			}
		}
		// Trimming drops only the trailing newline; an armor with no boosts gives an empty text.
		Text = text.ToString().TrimEnd('\n');
	}
}
