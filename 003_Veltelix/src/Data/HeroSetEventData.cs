/*
 * Reads a hero-set event: the city id, selected set, set points, popup flag and the list of sets
 * from "set". The scalar values are read before the array check. They are therefore filled even
 * when no sets arrive, in which case Sets stays empty.
 */
using System.Collections.Generic;
using Server;

namespace Data
{
    public class HeroSetEventData
    {
        public readonly List<HeroSetData> Sets = new List<HeroSetData>();

        public HeroSetEventData(SocketEventData data)
        {
            CityId = data.GetInt("cid");
            SelectedSetId = data.GetInt("cs");
            SetsPoints = data.GetInt("p");
            ShowPopup = data.GetBool("sp");
            SimpleJson.JSONArray sets = data.GetArray("set");
            if (sets == null)
            {
                return;
            }

            foreach (SimpleJson.JSONNode set in sets)
            {
                Sets.Add(new HeroSetData(set));
            }
        }

        public bool ShowPopup { get; private set; }
        public int CityId { get; private set; }
        public int SelectedSetId { get; private set; }
        public int SetsPoints { get; private set; }
    }
}
