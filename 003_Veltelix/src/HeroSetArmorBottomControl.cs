/*
 * Opens the armor crafting panel for the "armor" entry in the panel data; does nothing when that
 * entry is null.
 */
using Braredex.Vikings.Server.API.Dictionary;

public class HeroSetArmorBottomControl : DynamicControl
{
	public HeroSetArmorBottomControl()
		: base("Hero/HeroSets/HeroSetArmorBottomControl")
	{
	}

	public void GoToCraftBtn()
	{
		DictionaryInfo.Armor armor = Data.Get<DictionaryInfo.Armor>("armor");
		if (armor != null)
		{
			PanelManager.OpenCraftArmorPanel(armor);
		}
	}
}
