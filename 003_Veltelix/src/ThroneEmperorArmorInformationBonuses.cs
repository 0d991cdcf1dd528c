/*
 * Table of material boosts. CreateControls sets the label and adds one bonus row per boost, in
 * list order, under the "Table" transform. Before the base computes the preferred size, the boost
 * count is passed as "boostCount", so the size can follow the number of rows.
 */
using System.Collections.Generic;
using System.Linq;
using EZData;
using Braredex.Vikings.Server.API;
using UnityEngine;

public class ThroneEmperorArmorInformationBonuses : DynamicControl
{
	private readonly List<MaterialBoost> _boosts;

	private readonly Property<string> _privateLabelProperty = new Property<string>();

	public override Transform ContentTransform => Find("Table");

	public Property<string> LabelProperty => _privateLabelProperty;

	public string Label
	{
		get
		{
			return LabelProperty.GetValue();
		}
		set
		{
			LabelProperty.SetValue(value);
		}
	}

	public override Point PreferableSize
	{
		get
		{
			// Set on every read, right before the base computes the size.
			_preferableSizeController.SetParameter("boostCount", _boosts.Count);
			return base.PreferableSize;
		}
	}

	public ThroneEmperorArmorInformationBonuses(List<MaterialBoost> boosts)
		: this("WorldThrone/Presents/ArmorInfo/ThroneEmperorArmorInformationBonuses", boosts)
	{
	}

	public ThroneEmperorArmorInformationBonuses(string prefabName, List<MaterialBoost> boosts)
		: base(prefabName)
	{
		// The list is kept by reference and read both at creation and on each size query, so it
		// must be non-null.
		_boosts = boosts;
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		Label = Language.Common.Bonuses;
		for (int i = 0; i < _boosts.Count; i++)
		{
			AddChild(new ThroneEmperorArmorInformationBonus(_boosts[i].Type, _boosts[i].Value));
		}
	}
}
