namespace DictionaryInfo
{
	/// <summary>
	/// The kind of an effect in the dictionary ("type"); Effect.Create picks the effect class by it.
	/// </summary>
	public enum EffectType
	{
		None = 0,
		Resource = 1,
		Battle = 2,
		Mining = 3,
		Human = 4,
		UnitParam = 5,
		March = 6,
		Default = 7,
		ResourceProduction = 8,
		UnitsTraining = 9,
		Spirit = 10,
	}
}
