/*
 * Timer-backed record of the units of one type in a city queue. The queue key "tkk" doubles as the
 * timer key.
 */
using System;
using DictionaryInfo;
using Braredex.Vikings.Server.API.Dictionary;

namespace Data
{
    public class UnitData : TimerData, IUnitData
    {
        public UnitData(SimpleJson.JSONNode data, DateTime receiveTime) : base(data, receiveTime)
        {
        }

        public UnitId Id
        {
            get { return (UnitId)GetCachedInt("uid"); }
        }

        public long Count
        {
            get { return GetCachedLong("c"); }
        }

        public string QueueKey
        {
            get { return GetCachedString("tkk"); }
        }

        public override string TimerKey
        {
            get { return QueueKey; }
        }

        private Unit _unit;
        public Unit Unit
        {
            get
            {
                if (_unit != null)
                {
                    return _unit;
                }

                // The dictionary entry is looked up once and cached. An Unknown id, or an id
                // absent from the dictionary, returns null. Since null is not kept, the lookup
                // repeats on the next call.
                return Id != UnitId.Unknown ? _unit = ((CoreBase.Game.Dictionary.Units.ContainsKey(Id)) ? CoreBase.Game.Dictionary.Units[Id] : null) : null;
            }
        }
    }
}
