namespace DictionaryInfo
{
	/// <summary>
	/// The category of an effect ("category"), read as a byte.
	/// </summary>
	public enum EffectCategory : byte
	{
	}
}
