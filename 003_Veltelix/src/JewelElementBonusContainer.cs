using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;
using EZData;

/// <summary>
/// One bonus of a jewel in the stash: what it gives at each class (class → boost), the class the
/// player holds marked.
/// </summary>
public class JewelElementBonusContainer : DynamicControl
{
	private readonly Data.StoneData _stoneData;
	private readonly Dictionary<MaterialClassType, StoneBoost> _boosts;
	private readonly Property<string> _privateTextProperty = new Property<string>();

	public JewelElementBonusContainer(Data.StoneData stoneData, Dictionary<MaterialClassType, StoneBoost> boosts)
		: base("BuildingsPanel/Jewelry/JewelElementBonusContainer")
	{
		_stoneData = stoneData;
		_boosts = boosts;
	}

	public Property<string> TextProperty { get { return _privateTextProperty; } }
	public string Text { get { return TextProperty.GetValue(); } set { TextProperty.SetValue(value); } }

	protected override void CreateControls()
	{
		base.CreateControls();
		var parts = new List<string>();
		foreach (KeyValuePair<MaterialClassType, StoneBoost> pair in _boosts)
			parts.Add(string.Format("{0}: +{1}", pair.Key, Helper.FormatNumberWithSeparator(pair.Value.Value, ",", true)));
		Text = string.Join("  ", parts.ToArray());
	}
}
