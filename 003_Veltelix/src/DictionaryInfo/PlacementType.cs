namespace DictionaryInfo
{
	/// <summary>
	/// What a building plot takes: any building, only the building fixed to it, or a resource
	/// building.
	/// </summary>
	public enum PlacementType
	{
		Undefined = 0,
		Fixed = 1,
		Resource = 2,
	}
}
