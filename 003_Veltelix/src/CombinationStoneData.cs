/*
 * Immutable carrier that pairs an obtain type, a stone dictionary entry, a material class and a
 * count; every field is readonly and is set only by the constructor.
 */
using Braredex.Vikings.Server.API.Dictionary;

public struct CombinationStoneData
{
    public readonly ObtainType Type;
    public readonly DictionaryInfo.Stone Stone;
    public readonly MaterialClassType ClassType;
    public readonly int Count;

    public CombinationStoneData(ObtainType type, DictionaryInfo.Stone stone, MaterialClassType classType, int count)
    {
        Type = type;
        Stone = stone;
        ClassType = classType;
        Count = count;
    }
}
