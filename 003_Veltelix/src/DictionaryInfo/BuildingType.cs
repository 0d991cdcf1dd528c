namespace DictionaryInfo
{
	/// <summary>
	/// The kind of a city building. A city building's dictionary id is its type, so the numbers are
	/// the building ids of the dictionary file. The client names some of them: the castle 1 (its
	/// teleport blocks), the academy 2 (BuildingView's academy sprite), the forge 9 (the craft
	/// panel's caption), the council 20 and the rune shop 21 (BuildingView.IsRuneShopOrCouncil).
	/// None and Undefined both mean no building.
	/// </summary>
	public enum BuildingType
	{
		None = 0,
		Undefined = None,
		Castle = 1,
		Academy = 2,
		Wood = 3,
		Stone = 4,
		Metal = 5,
		Food = 6,
		Manor = 7,
		Storage = 8,
		Forge = 9,
		Hospital = 10,
		Wall = 11,
		Market = 12,
		Embassy = 13,
		Watchtower = 14,
		Barracks = 15,
		Jewelry = 16,
		PalaceWarrior = 17,
		MilitaryBlock = 18,
		CommandCenter = 19,
		Council = 20,
		RuneShop = 21,
		UnitsImprover = 22,
		Pantheon = 23,
	}
}
