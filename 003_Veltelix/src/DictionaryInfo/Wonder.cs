/*
 * Holds a wonder's id and the asset names for its model, icons and map icon, all read straight
 * from one JSON node.
 */
using SimpleJson;

namespace DictionaryInfo
{
    public class Wonder
    {
        /// <summary>
        /// The string properties take the node through its implicit string conversion; only _id is
        /// parsed as an integer.
        /// </summary>
        public Wonder(JSONNode data)
        {
            Id = data["_id"].AsInt;
            Model = data["model"];
            Icon = data["icon"];
            EmailIcon = data["emailIcon"];
            EmailIconSmall = data["emailIconSmall"];
            WonderMapIcon = data["wonderMapIcon"];
        }

        public int Id { get; private set; }
        public string Model { get; private set; }
        public string Icon { get; private set; }
        public string EmailIcon { get; private set; }
        public string EmailIconSmall { get; private set; }
        public string WonderMapIcon { get; private set; }
    }
}
