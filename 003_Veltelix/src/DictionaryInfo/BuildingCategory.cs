namespace DictionaryInfo
{
	/// <summary>
	/// The group a building belongs to in the dictionary ("category").
	/// </summary>
	public enum BuildingCategory
	{
		Other = 0,
		Resource = 1,
	}
}
