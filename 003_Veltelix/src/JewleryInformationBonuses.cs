using System.Collections.Generic;
using EZData;

/// <summary>
/// The bonuses of a jewel or rune from its first class to its last: a row per bonus with the
/// value of the simple class and of the legendary one.
/// </summary>
public class JewleryInformationBonuses : DynamicControl
{
	private readonly List<StoneBoost> _first;
	private readonly List<StoneBoost> _last;

	public JewleryInformationBonuses(List<StoneBoost> first, List<StoneBoost> last)
		: base("BuildingsPanel/Jewelry/JewelInfo/JewleryInformationBonuses")
	{
		_first = first;
		_last = last;
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		for (int i = 0; i < _first.Count; i++)
		{
			StoneBoost last = i < _last.Count ? _last[i] : _first[i];
			AddChild(new Row(string.Format("{0}: +{1} … +{2}", _first[i].Type,
				Helper.FormatNumberWithSeparator(_first[i].Value, ",", true), Helper.FormatNumberWithSeparator(last.Value, ",", true))));
		}
	}

	private class Row : DynamicControl
	{
		private readonly Property<string> _privateTextProperty = new Property<string>();

		public Row(string text)
			: base("BuildingsPanel/Jewelry/JewelInfo/JewleryInformationBonusRow")
		{
			Text = text;
		}

		public Property<string> TextProperty { get { return _privateTextProperty; } }
		public string Text { get { return TextProperty.GetValue(); } set { TextProperty.SetValue(value); } }
	}
}
