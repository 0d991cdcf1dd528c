/*
 * Parses one roulette award: its id, its probability and its "presents" array. Each present goes
 * through AwardBase.Create, and results that come back null are dropped.
 */
using System.Collections.Generic;
using SimpleJson;

namespace DictionaryInfo
{
  public class RouletteAward
  {
    public readonly List<AwardBase> List = new List<AwardBase>();
    public RouletteAward(JSONNode data)
    {
      Id = data["_id"].AsInt;
      Probability = data["probability"].AsInt;
      JSONArray dataArray = data["presents"].AsArray;
      foreach (JSONNode item in dataArray)
      {
        AwardBase award = AwardBase.Create(item);
        if (award != null)
          List.Add(award);
      }
    } 
    public int Id { get; private set; }
    public int Probability { get; private set; } 
  }
}
