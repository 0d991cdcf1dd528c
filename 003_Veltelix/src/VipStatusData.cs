/*
 * A VIP status timer that adds the id, points and status type, read from cached fields, to
 * TimerData's countdown.
 */
using System;
using Data;
using SimpleJson;

public class VipStatusData : TimerData {
    public VipStatusData(JSONNode data, DateTime receiveTime) : base(data, receiveTime) { }
    public int Id {
        get { return GetCachedInt("id"); }
    }

    public int Points {
        get { return GetCachedInt("p"); }
    }

    public VipStatusType Status {
        get { return (VipStatusType) GetCachedInt("sid"); }
    }
}
