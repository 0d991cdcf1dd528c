/*
 * Lists the bound armor's bonus effects for its class type, one row per effect. CreateControls
 * looks up the armor by id and takes its effects map for ClassType. Each row shows the value with
 * a plus sign, formatted as a percent when the effect says so.
 */
using System.Collections.Generic;

/// <summary>
/// The bonuses an armor (Data.ArmorData) gives at its class: a row per effect.
/// </summary>
public class ArmorBonusBlock : BonusBlock
{
	public ArmorBonusBlock()
		: base("Blocks/Bonus")
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		Caption = Language.Common.Bonuses;
		Data.ArmorData armorData = Data.ArmorData;
		DictionaryInfo.Armor armor;
		Dictionary<int, float> effects;
		if (armorData == null || !CoreBase.Game.Dictionary.Armors.TryGetValue(armorData.Id, out armor)
			|| !armor.Effects.TryGetValue(armorData.ClassType, out effects))
		{
			// Missing armor data, an unknown armor id or no effects for this class hides the whole
			// block.
			Visible = false;
			return;
		}
		foreach (KeyValuePair<int, float> pair in effects)
		{
			DictionaryInfo.Effect effect;
			if (!CoreBase.Game.Dictionary.Effects.TryGetValue(pair.Key, out effect))
				continue;
			AddChild(new BonusBlockItem
			{
				BonusText = LanguageHelper.GetEffectBonusName(effect),
				CurrentBonusValue = "+" + Helper.FormatNumberWithSeparator(pair.Value, ",", effect.IsPercentBonus),
				BottomLineVisible = true,
			});
		}
	}
}
