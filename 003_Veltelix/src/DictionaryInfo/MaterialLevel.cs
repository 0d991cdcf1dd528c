/*
 * Extends the base Level, parsed from the same JSON, with the material class read from
 * "materialClass".
 */
using SimpleJson;
using Braredex.Vikings.Server.API.Dictionary;

namespace DictionaryInfo
{
    public class MaterialLevel : Level
    {
        public MaterialLevel(JSONNode data) : base(data)
        {
            Class = (MaterialClassType) data["materialClass"].AsInt;
        }

        public MaterialClassType Class { get; private set; }
    }
}
