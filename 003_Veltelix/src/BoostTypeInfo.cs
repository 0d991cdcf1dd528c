/*
 * Builds a boost description from a JSON node. The boost type and icon path are read directly, and
 * the category is looked up in the game dictionary by that type.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;

public class BoostTypeInfo {
    public BoostTypeInfo(JSONNode data) {
        Type = (BoostType)data["boostType"].AsInt;
        IconPath = (string) data["icon"];
        BoostCategory category;
        // If the dictionary has no entry for this type, the constructor returns early and Category
        // is never assigned.
        if (!CoreBase.Game.Dictionary.BoostCategories.TryGetValue(Type, out category))
            return;

        Category = category;
    }

    public BoostType Type { get; private set; }
    public string IconPath { get; private set; }
    public BoostCategory Category { get; private set; }
}
