/*
 * A character boost for one material class: the boost type from _id, its value, and the class it
 * applies to.
 */
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;

public class StoneBoost
{
	public StoneBoost(JSONNode data)
	{
		Type = (CharacterType)data["_id"].AsInt;
		Value = data["value"].AsFloat;
		ClassType = (MaterialClassType)data["materialClassType"].AsInt;
	}

	public CharacterType Type { get; private set; }

	public float Value { get; private set; }

	public MaterialClassType ClassType { get; private set; }
}
