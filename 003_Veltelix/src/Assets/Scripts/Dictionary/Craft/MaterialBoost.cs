/*
 * Holds one crafting boost read from JSON. The "_id" field is cast to a character type and paired
 * with a float value and a material class type.
 */
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;

namespace Assets.Scripts.Dictionary.Craft
{
    public class MaterialBoost
    {
        public MaterialBoost(JSONNode data)
        {
            Type = (CharacterType)data["_id"].AsInt;
            Value = data["value"].AsFloat;
            ClassType = (MaterialClassType)data["materialClassType"].AsInt;
        }

        public CharacterType Type { get; private set; }

        public float Value { get; private set; }

        public MaterialClassType ClassType { get; private set; }
    }
}
