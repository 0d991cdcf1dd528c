using System.Collections.Generic;

/// <summary>
/// The boosts of the city skin of the boost dialog (Data "cityBoostSkin"), one row each.
/// </summary>
public class CurrentCitySkinBonusBlockControl : BonusBlock
{
	protected override void CreateControls()
	{
		base.CreateControls();
		Caption = Language.Common.Bonuses;
		var skin = Data.Get<DictionaryInfo.CityBoostSkin>("cityBoostSkin");
		if (skin == null)
			return;
		foreach (KeyValuePair<int, double> boost in skin.Boosts)
		{
			AddChild(new BonusBlockItem
			{
				BonusText = (string)Language.Boosts.BoostsName[boost.Key],
				CurrentBonusValue = "+" + Helper.FormatNumberWithSeparator(boost.Value, ",", true),
				BottomLineVisible = true,
			});
		}
	}
}
