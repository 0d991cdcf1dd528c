/*
 * Describes one boost type from dictionary JSON: its type and icon path, plus a category looked up
 * in the game dictionary.
 */
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;
using UnityEngine;

namespace Assets.Scripts.Dictionary
{
    public class BoostTypeInfo
    {
        public BoostTypeInfo(JSONNode data)
        {
            Type = (BoostType) data["boostType"].AsInt;
            IconPath = (string) data["icon"];

            // The game dictionary's BoostCategories must already be filled. For a type with no
            // entry, a message is logged and Category keeps its default value.
            if (!CoreBase.Game.Dictionary.BoostCategories.ContainsKey(Type))
            {
                SystemLogger.LogMessage(string.Format("No category for boost: {0}", Type));
                return;
            }

            Category = CoreBase.Game.Dictionary.BoostCategories[Type];
        }

        public BoostType Type { get; private set; }

        public string IconPath { get; private set; }

        public BoostCategory Category { get; private set; }
    }
}
