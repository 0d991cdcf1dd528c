namespace DictionaryInfo
{
	/// <summary>
	/// The kind of an effect in the dictionary ("type"); Effect.Create picks the effect class by it.
	/// The screens name some kinds by what they affect: Default is None, ResourceProduction is
	/// Resource, UnitsTraining is UnitParam and Spirit is Human, so the class they cast to matches.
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
		Default = None,
		ResourceProduction = Resource,
		UnitsTraining = UnitParam,
		Spirit = Human,
	}
}
