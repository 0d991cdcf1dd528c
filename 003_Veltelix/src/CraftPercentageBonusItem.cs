using System.Collections.Generic;
using EZData;

/// <summary>
/// What the chosen material classes add to the armor: each boost the armor gains from them, its
/// value times the number of materials (count) of the class that gives it. Hint is the target that
/// opens the forge hint.
/// </summary>
public class CraftPercentageBonusItem : DynamicControl
{
	private readonly List<MaterialBoost> _materialBoost;
	private readonly int _count;
	private readonly Property<string> _privateTextProperty = new Property<string>();
	private readonly Property<HintTargetContext> _privateHintProperty = new Property<HintTargetContext>(new HintTargetContext(false));

	public CraftPercentageBonusItem(List<MaterialBoost> materialBoost, int count, string prefab = "")
		: base(string.IsNullOrEmpty(prefab) ? "BuildingsPanel/Blacksmith/Craft/CraftArmorPanel/PercentageBonusItem" : prefab)
	{
		_materialBoost = materialBoost;
		_count = count;
	}

	public Property<string> TextProperty { get { return _privateTextProperty; } }
	public string Text { get { return TextProperty.GetValue(); } set { TextProperty.SetValue(value); } }

	public Property<HintTargetContext> HintProperty { get { return _privateHintProperty; } }
	public HintTargetContext Hint { get { return HintProperty.GetValue(); } }

	protected override void CreateControls()
	{
		base.CreateControls();
		var lines = new List<string>();
		foreach (MaterialBoost boost in _materialBoost)
		{
			lines.Add(string.Format("{0}: +{1}", boost.Type, Helper.FormatNumberWithSeparator(boost.Value * _count, ",", true)));
		}
		Text = string.Join("\n", lines.ToArray());
	}
}
