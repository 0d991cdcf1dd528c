/*
 * Reads roulette state from JSON: the award id through the base cache, and the set id and free
 * tries from the nested "rlt" node on every access.
 */
using SimpleJson;

namespace Data
{
  public class RouletteData : BaseData
  {
    public RouletteData(JSONNode data)
      : base(data)
    {
    }
    public int AwardId
    {
      get { return GetCachedInt("aid"); }
    }
    public int SetId
    {
      get { return GetJsonNode("rlt")["sid"].AsInt; }
    }
    public int FreeTries
    {
      get { return GetJsonNode("rlt")["ft"].AsInt; }
    } 
  }
}
