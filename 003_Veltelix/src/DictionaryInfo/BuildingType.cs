namespace DictionaryInfo
{
	/// <summary>
	/// The kind of a city building. A city building's dictionary id is its type, so the numbers are
	/// the building ids of the dictionary file. None and Undefined both mean no building.
	/// </summary>
	public enum BuildingType
	{
		None = 0,
		Undefined = None,
		Castle = 1,
		Wall = 2,
		Wood = 3,
		Stone = 4,
		Metal = 5,
		Food = 6,
		Manor = 7,
		Storage = 8,
		Barracks = 9,
		Hospital = 10,
		Academy = 11,
		Market = 12,
		Embassy = 13,
		Watchtower = 14,
		Forge = 15,
		Jewelry = 16,
		RuneShop = 17,
		Council = 18,
		CommandCenter = 19,
		MilitaryBlock = 20,
		PalaceWarrior = 21,
		UnitsImprover = 22,
		Pantheon = 23,
	}
}
