/*
 * Builds a list of ReportMailData from the "bat" array of a socket event, passing true for each
 * node, and leaves the list empty when the array is absent.
 */
using System.Collections.Generic;
using Server;
using SimpleJson;

namespace Data
{
  public class AllianceBattleMailEventData
  {
    public readonly List<ReportMailData> List = new List<ReportMailData>();
    public AllianceBattleMailEventData(SocketEventData data)
    {
      JSONArray result = data.GetArray("bat");
      if (result == null)
      {
        return;
      }
      foreach (JSONNode node in result)
      {
        List.Add(new ReportMailData(node,true));
      }
    }
  }
}
