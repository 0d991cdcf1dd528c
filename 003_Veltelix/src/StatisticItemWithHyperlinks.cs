using System;
using EZData;

/// <summary>
/// An advice row of the statistics: a text whose places {0}, {1}… hold the links' texts; tapping
/// link i runs action i.
/// </summary>
public class StatisticItemWithHyperlinks : DynamicControl
{
	private readonly string[] _links;
	private readonly Action[] _actions;
	private readonly Property<string> _privateTextProperty = new Property<string>();

	public StatisticItemWithHyperlinks(string text, string[] links = null, Action[] actions = null)
		: base("BuildingsPanel/Castle/StatisticItems/StatisticItemWithHyperlinks")
	{
		_links = links ?? new string[0];
		_actions = actions ?? new Action[0];
		Text = _links.Length > 0 ? string.Format(text, _links) : text;
	}

	public Property<string> TextProperty { get { return _privateTextProperty; } }
	public string Text { get { return TextProperty.GetValue(); } set { TextProperty.SetValue(value); } }

	public void LinkClick(object index)
	{
		int i = Convert.ToInt32(index);
		if (i >= 0 && i < _actions.Length && _actions[i] != null)
			_actions[i]();
	}
}
