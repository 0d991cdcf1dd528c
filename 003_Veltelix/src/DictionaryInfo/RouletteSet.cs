/*
 * Parses one roulette set with its id, free flag, probability and awards. The awards are keyed by
 * award id through the indexer, so a repeated id replaces the earlier award instead of throwing.
 */
using System.Collections.Generic;
using SimpleJson;

namespace DictionaryInfo
{
  public class RouletteSet
  {
    public readonly Dictionary<int, RouletteAward> Awards = new Dictionary<int, RouletteAward>();
    public RouletteSet(JSONNode data)
    {
      Id = data["_id"].AsInt;
      IsFree = data["isFree"].AsBool;
      Probability = data["probability"].AsInt;
      JSONArray dataArray = data["awards"].AsArray;
      foreach (JSONNode item in dataArray)
      {
        RouletteAward award = new RouletteAward(item);
        Awards[award.Id] = award;
      }
    }    
    public int Id { get; private set; }
    public bool IsFree { get; private set; }
    public int Probability { get; private set; }     
  }
}
