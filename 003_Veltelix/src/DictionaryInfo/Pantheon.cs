/*
 * Pantheon dictionary entry: type from "_id", the icon, image and model strings, and the enemy
 * pantheon read from "advantageEnemyPantheon".
 */
using Braredex.Vikings.Server.API.Pantheon;
using SimpleJson;

namespace DictionaryInfo {
    public class Pantheon {
        
        public Pantheon(JSONNode data) {
            Type = (PantheonType) data["_id"].AsInt;
            Icon = data["icon"].Value;
            Image = data["image"].Value;
            Model = data["model"].Value;
            EnemyType = (PantheonType) data["advantageEnemyPantheon"].AsInt;
        }
        public PantheonType Type { get; private set; }
        public string Icon { get; private set; }
        public string Image { get; private set; }
        public string Model { get; private set; }
        public PantheonType EnemyType { get; private set; }
    }
}
