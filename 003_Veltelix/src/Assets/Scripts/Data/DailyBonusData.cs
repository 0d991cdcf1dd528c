/*
 * Parses a daily bonus from a server payload. The key, city type, award id and activation time are
 * read from the first entry of the "dlb" array. The activation time is exposed as the timer's
 * Time, and then the receive time is handed to the base class's ProcessTime.
 */
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;
using System;

namespace Assets.Scripts.Data
{
    public class DailyBonusData : global::Data.TimerData
    {
        public DailyBonusData(JSONNode data, DateTime ReceiveTime)
            : base(data, ReceiveTime)
        {
            // Only the first element of "dlb" is read, and any later elements are ignored.
            var obj = data["dlb"][0];
            DailyBonusKey = obj["dkk"].AsInt;
            CityType = (CityType)obj["cid"].AsInt;
            DailyAwardId = obj["aid"].AsInt;
            ActivateTime = obj["t"].AsInt;
            ProcessTime(ReceiveTime);
        }

        public CityType CityType { get; private set; }

        public int DailyBonusKey { get; private set; }

        public int DailyAwardId { get; private set; }

        public int ActivateTime { get; private set; }

        public override float Time
        {
            get { return ActivateTime; }
        }
    }
}
