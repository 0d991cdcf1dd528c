/*
 * Parses the "knd" array into KingdomData entries in the array's order, each one also copying its
 * id and point into fields.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API;

namespace Data
{
    public class KingdomListData : BaseData
    {
        public List<KingdomData> Kingdoms = new List<KingdomData>();

        public KingdomListData(SimpleJson.JSONNode data) : base(data)
        {
            var dataArray = data["knd"].AsArray;
            for (int i = 0; i < dataArray.Count; i++)
            {
                Kingdoms.Add(new KingdomData(dataArray[i]));
            }
        }
    }
}
