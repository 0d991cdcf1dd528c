/*
 * Builds a kingdom sector from JSON, turning each element of the "cs" array into a LocationData.
 * If the array is missing, Locations stays empty.
 */
using System.Collections.Generic;
using SimpleJson;

namespace Data
{
    public class KingdomSectorData : BaseData {

      public KingdomSectorData(JSONNode data) : base(data) {
        JSONArray regions = data["cs"].AsArray;
        if (regions != null) {
          foreach (JSONNode c in regions) {
            Locations.Add(new LocationData(c));
          }
        }
      }

      public int KingdomId = 0;

      public List<LocationData> Locations = new List<LocationData>();

      public int x1, x2, y1, y2;
    }
}
