/*
 * Reads a user check reply from a socket event. It keeps the event's receive time and exposes an
 * existence flag, a total count and a growth rate from cached fields.
 */
using System;
using UnityEngine;

namespace Data {
    public class UserCheckedData : BaseData {

        public UserCheckedData(Server.SocketEventData data) : base(data.Data) {
            ReceiveTime = data.ReceiveTime;
        }

        public DateTime ReceiveTime { get; private set; }
        public bool Exists { get { return GetCachedBool("r"); } }
        public int TotalCount { get { return GetCachedInt("cuc"); } }
        public float GrowthRate { get { return GetCachedFloat("d"); } }
    }
}
