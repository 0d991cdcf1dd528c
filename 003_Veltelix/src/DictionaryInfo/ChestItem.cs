/*
 * One chest content entry. The caller supplies the id, and the unpacked item id and count are read
 * from JSON.
 */
using SimpleJson;

namespace DictionaryInfo
{
  public class ChestItem{
    public ChestItem(int id, JSONNode data)
    {
      Id = id;
      UnpackId = data["id"].AsInt;
      Count = data["count"].AsInt;
    }

    public int Id { get; private set; }
    public int UnpackId { get; private set; }
    public int Count { get; private set; }
  }
}
