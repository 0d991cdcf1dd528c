/*
 * Alliance city recipe parsed from JSON, holding a recipe id, an armor id and obtains. Armor is
 * looked up through the dictionary indexer on every read, so an unknown id throws.
 */
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;

namespace DictionaryInfo {
    public class AllianceCityRecipe {
        public int Id { get; private set; }
        public Obtains Obtains { get; private set; }
        public int ArmorId { get; private set; }
        public Armor Armor { get { return CoreBase.Game.Dictionary.Armors[ArmorId]; } }

        public AllianceCityRecipe(JSONNode data) {
            Id = data["recipeId"].AsInt;
            ArmorId = data["armorId"].AsInt;
            Obtains = Obtains.Parse(data, "obtainsContainer");
        }

    }
}
