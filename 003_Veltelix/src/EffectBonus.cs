/*
 * Refers to an effect by id with a value, read from "value" or else from "effectValue". Effect
 * resolves lazily through the game dictionary and caches only an entry that was found.
 */
using DictionaryInfo;
using SimpleJson;

public class EffectBonus
{
	private Effect _effect;

	public EffectBonus(JSONNode data)
	{
		EffectId = data["effectId"].AsInt;
		Value = data.ContainsKey("value") ? data["value"].AsDouble : data["effectValue"].AsDouble;
	}

	public int EffectId { get; private set; }

	public double Value { get; private set; }

	public Effect Effect
	{
		get { return _effect ?? (CoreBase.Game.Dictionary.Effects.TryGetValue(EffectId, out _effect) ? _effect : null); }
	}
}
