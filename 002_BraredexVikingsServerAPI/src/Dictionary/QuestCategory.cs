/*
 * Sorts quests into seven categories, such as train, battle and craft, with 0 as undefined.
 */
namespace Braredex.Vikings.Server.API.Dictionary {
    public enum QuestCategory {
        Undefined = 0,
        Train = 1,
        Construct = 2,
        Other = 3,
        Battle = 4,
        Research = 5,
        Production = 6,
        Craft = 7
    }
}
