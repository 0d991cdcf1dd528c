/*
 * A unit improvement queue entry with a TimerData countdown, exposing improvement id, level, ratio
 * id and queue key. The queue key replaces the base timer key of "0", so each queue reports its
 * own key.
 */
using System;
using Data;
using SimpleJson;

public class UnitImproveQueueData : TimerData {
    public UnitImproveQueueData(JSONNode data, DateTime receiveTime) : base(data, receiveTime) { }

    public int ImproveId {
        get { return GetCachedInt("iid"); }
    }

    public int Level {
        get { return GetCachedInt("lid"); }
    }

    public int RatioId {
        get { return GetCachedInt("rid"); }
    }

    public string QueueKey {
        get { return GetCachedString("ikk"); }
    }

    public override string TimerKey {
        get { return QueueKey; }
    }
}
