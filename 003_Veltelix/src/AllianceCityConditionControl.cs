/*
 * Shows one requirement as an icon, a label and a "count / required" text, with IsDone true once
 * the count reaches the required amount. The required amount and the optional info action are
 * fixed at construction. SetValue can be called again with a new count to refresh both the text
 * and the done flag. The info button is shown only when an info action was passed, and InfoClick
 * runs that action.
 */
using EZData;

/// <summary>
/// A condition of founding the alliance city: an icon, what is needed and how much the leader has
/// of it; done once he has enough. Items with an info button (the scroll) open it.
/// </summary>
public class AllianceCityConditionControl : DynamicControl
{
	private readonly long _required;
	private readonly EmptyHandler _info;
	private readonly Property<string> _privateIconProperty = new Property<string>();
	private readonly Property<string> _privateLabelProperty = new Property<string>();
	private readonly Property<string> _privateValueTextProperty = new Property<string>();
	private readonly Property<bool> _privateIsDoneProperty = new Property<bool>();
	private readonly Property<bool> _privateInfoVisibleProperty = new Property<bool>();

	public AllianceCityConditionControl(string icon, string label, long count, long required, EmptyHandler info = null)
		: this("AllianceCity/AllianceCityConditionControl", icon, label, count, required, info)
	{
	}

	/// <summary>
	/// The protected constructor lets a subclass use another prefab with the same bindings.
	/// </summary>
	protected AllianceCityConditionControl(string prefabName, string icon, string label, long count, long required, EmptyHandler info)
		: base(prefabName)
	{
		_required = required;
		_info = info;
		Icon = icon;
		Label = label;
		InfoVisible = info != null;
		SetValue(count);
	}

	/// <summary>The sprite of the condition's icon.</summary>
	public Property<string> IconProperty { get { return _privateIconProperty; } }
	public string Icon { get { return IconProperty.GetValue(); } set { IconProperty.SetValue(value); } }

	public Property<string> LabelProperty { get { return _privateLabelProperty; } }
	public string Label { get { return LabelProperty.GetValue(); } set { LabelProperty.SetValue(value); } }

	public Property<string> ValueTextProperty { get { return _privateValueTextProperty; } }
	public string ValueText { get { return ValueTextProperty.GetValue(); } set { ValueTextProperty.SetValue(value); } }

	public Property<bool> IsDoneProperty { get { return _privateIsDoneProperty; } }
	public bool IsDone { get { return IsDoneProperty.GetValue(); } private set { IsDoneProperty.SetValue(value); } }

	public Property<bool> InfoVisibleProperty { get { return _privateInfoVisibleProperty; } }
	public bool InfoVisible { get { return InfoVisibleProperty.GetValue(); } set { InfoVisibleProperty.SetValue(value); } }

	public void SetValue(long count)
	{
		// Equality counts as done: 500 of 500 is met, while 499 of 500 is not.
		IsDone = count >= _required;
		// Both numbers pass through the same separator formatting before being joined with " / ",
		// so the required side never changes between calls.
		ValueText = string.Format("{0} / {1}", Helper.FormatNumberWithSeparator(count), Helper.FormatNumberWithSeparator(_required));
	}

	public void InfoClick()
	{
		if (_info != null)
		{
			_info();
		}
	}
}
