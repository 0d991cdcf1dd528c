/*
 * Binds one report bonus's name and formatted value to its prefab, and the injected
 * IReportBonusValueFormater produces all of the text. The value is fixed when the controls are
 * created. ExpandClick rebuilds the child rows from the bonus's items each time the block opens,
 * and only if the block was made expandable.
 */
using Assets.Core.Scripts.Helpers.ReportBonuses;
using EZData;

/// <summary>
/// One bonus of a report or of a march: its name and value for one side (or both); expanded, it
/// lists where the value comes from.
/// </summary>
public class ReportMailBonus : DynamicControl
{
	private readonly IReportBonusValueFormater _formater;
	private readonly bool _showBothSides;
	private readonly bool _showQuestionMark;
	private readonly bool _expandable;
	/// <summary>
	/// The side shown when both sides are not, and the side used for every source row.
	/// </summary>
	private readonly ReportBonus.Side _side;
	private readonly Property<string> _privateNameProperty = new Property<string>();
	private readonly Property<string> _privateValueProperty = new Property<string>();
	private readonly Property<bool> _privateIsExpandedProperty = new Property<bool>();

	public ReportMailBonus(ReportBonus bonus, IReportBonusValueFormater formater, bool showBothSides, bool expandable, bool showQuestionMark, ReportBonus.Side side)
		: base("Mail/Report/Block/ReportMailBonus")
	{
		Bonus = bonus;
		_formater = formater;
		_showBothSides = showBothSides;
		_expandable = expandable;
		_showQuestionMark = showQuestionMark;
		_side = side;
	}

	public ReportBonus Bonus { get; private set; }

	public Property<string> NameProperty { get { return _privateNameProperty; } }

	public string Name
	{
		get { return NameProperty.GetValue(); }
		set { NameProperty.SetValue(value); }
	}

	public Property<string> ValueProperty { get { return _privateValueProperty; } }

	public string Value
	{
		get { return ValueProperty.GetValue(); }
		set { ValueProperty.SetValue(value); }
	}

	public Property<bool> IsExpandedProperty { get { return _privateIsExpandedProperty; } }

	public bool IsExpanded
	{
		get { return IsExpandedProperty.GetValue(); }
		private set { IsExpandedProperty.SetValue(value); }
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		Name = Bonus.Name;
		// With both sides the value reads self, then enemy, joined by " / ", so formatted values A
		// and B give "A / B"; otherwise only _side is shown.
		Value = _showBothSides
			? _formater.FormatBonusValue(Bonus, ReportBonus.Side.Self, _showQuestionMark) + " / " + _formater.FormatBonusValue(Bonus, ReportBonus.Side.Enemy, _showQuestionMark)
			: _formater.FormatBonusValue(Bonus, _side, _showQuestionMark);
	}

	/// <summary>
	/// Shows or hides the rows of the bonus's sources.
	/// </summary>
	public void ExpandClick()
	{
		if (!_expandable)
			return;
		IsExpanded = !IsExpanded;
		// Children are cleared on every toggle, so folding removes the rows and opening builds
		// fresh ones without duplicates.
		CleanChilds();
		if (!IsExpanded)
			return;
		foreach (var item in Bonus.Items)
		{
			// Each row is the label built from the source's value and key name, a space, then that
			// source's value for _side.
			AddChild(new MessageBlock(_formater.FormatBonusItemLabel(item.Value, item.Key.Name) + " " + _formater.FormatBounsItemValue(Bonus, item.Value, _side, _showQuestionMark)));
		}
	}
}
