/*
 * Read-only record of one stone, one material class and the count held, used to sort entries and
 * build grid tiles.
 */
using Braredex.Vikings.Server.API.Dictionary;
public class JewelryElementModel
{
    public MaterialClassType Class { get; private set; }
    public DictionaryInfo.Stone Stone { get; private set; }
    public int Count { get; private set; }

    public JewelryElementModel(DictionaryInfo.Stone stone, MaterialClassType classType, int count)
    {
        Stone = stone;
        Class = classType;
        Count = count;
    }
}
