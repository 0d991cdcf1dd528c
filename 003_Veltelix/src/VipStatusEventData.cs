/// <summary>
/// Wraps an event's "vps" object as VipStatusData with the event's receive time; the field stays
/// null when AsObject gives null.
/// </summary>
public class VipStatusEventData {
    public readonly VipStatusData VipStatusData;

    public VipStatusEventData(Server.SocketEventData data) {
        var vipStatusData = data.Data["vps"].AsObject;
        if (vipStatusData != null) this.VipStatusData = new VipStatusData(vipStatusData, data.ReceiveTime);
    }
}
