using Braredex.Vikings.Server.API.Dictionary;
using DictionaryInfo;

/// <summary>
/// The armors a hero or counselor (Data.HumanProvider) may put in one slot (Data
/// "protectionType"): what the human wears there first, then the stock of the right kind.
/// </summary>
public class HumanInventoryContent : HumanInventoryPanelContent
{
	protected override bool IsSuitable(Armor armor)
	{
		return armor.ProtectionType == _protectionType
			&& System.Array.IndexOf(HumanProvider.ArmorCategories, armor.Category) >= 0;
	}

	protected override void AddHumanArmors()
	{
		foreach (Data.ArmorData armor in HumanProvider.EquipArmors.List)
		{
			if (CoreBase.Game.Dictionary.Armors.ContainsKey(armor.Id))
				TryToCreateItem(armor);
		}
	}
}
