/*
 * Carries ace messages between the server and the client. The constructor subscribes six server
 * event names to private handlers. Each handler wraps the payload, usually with its ReceiveTime,
 * into AceData or AceEventData and raises Changed, UpgradeQueueChanged or SpeedupSuccess with an
 * UpdateTypes tag. The public methods build act.* requests with RequestBuilder and pass them to
 * SendAndWait. A handler does nothing when no delegate is attached, so messages that arrive before
 * a subscriber is attached are lost.
 */
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;

namespace Server
{
    public class AcesPlugin : BasePlugin
    {
        private const string ACE_ACTIVATE = "act.aac";
        private const string ACE_LIST = "ace.lst";
        private const string ACE_UPDATE = "ace.upd";
        private const string ACE_UPGRADE = "act.aup";
        private const string ACE_UPGRADE_CANCEL = "act.auc";
        private const string ACE_UPGRADE_SPEEDUP = "act.aus";
        private const string ACE_UPGRADE_QUEUE_ADD = "ace.uqa";
        private const string ACE_UPGRADE_QUEUE_REMOVE = "ace.uqr";
        private const string ACE_UPGRADE_QUEUE_UPDATE = "ace.uqu";

        /// <summary>
        /// These are public delegate fields, not events, so outside code may invoke them, and
        /// assigning with = replaces every earlier subscriber.
        /// </summary>
        public UpdateHandler<AceEventData> Changed;

        public UpdateHandler<AceData> UpgradeQueueChanged;
        
        public EmptyHandler SpeedupSuccess;

        public AcesPlugin(ServerController server)
        {
            server.AddServerEventListener(ACE_LIST, AceListHandler);
            server.AddServerEventListener(ACE_UPDATE, AceUpdateHandler);
            server.AddServerEventListener(ACE_UPGRADE_QUEUE_ADD, AceUpgradeQueueAddHandler);
            server.AddServerEventListener(ACE_UPGRADE_QUEUE_REMOVE, AceUpgradeQueueRemoveHandler);
            server.AddServerEventListener(ACE_UPGRADE_QUEUE_UPDATE, AceUpgradeQueueUpdateHandler);
            // act.aus is both the speedup request name and a listened event; its payload is
            // ignored and only SpeedupSuccess fires.
            server.AddServerEventListener(ACE_UPGRADE_SPEEDUP, AceUpgradeSpeedupHandler);
        }

        private void AceListHandler(SocketEventData data)
        {
            if (Changed != null)
            {
                // A list message is reported as Add and wraps the whole SocketEventData, while
                // ace.upd wraps a single AceData built from the payload.
                Changed(UpdateTypes.Add, new AceEventData(data));
            }
        }

        private void AceUpdateHandler(SocketEventData data)
        {
            if (Changed != null)
            {
                Changed(UpdateTypes.Update, new AceEventData(new AceData(data.Data, data.ReceiveTime)));
            }
        }

        private void AceUpgradeQueueAddHandler(SocketEventData data)
        {
            if (UpgradeQueueChanged != null)
            {
                UpgradeQueueChanged(UpdateTypes.Add, new AceData(data.Data, data.ReceiveTime));
            }
        }

        private void AceUpgradeQueueRemoveHandler(SocketEventData data)
        {
            if (UpgradeQueueChanged != null)
            {
                UpgradeQueueChanged(UpdateTypes.Remove, new AceData(data.Data, data.ReceiveTime));
            }
        }

        private void AceUpgradeQueueUpdateHandler(SocketEventData data)
        {
            if (UpgradeQueueChanged != null)
            {
                UpgradeQueueChanged(UpdateTypes.Update, new AceData(data.Data, data.ReceiveTime));
            }
        }

        private void AceUpgradeSpeedupHandler(SocketEventData data)
        {
            if (SpeedupSuccess != null)
            {
                SpeedupSuccess();
            }
        }

        /// <summary>
        /// The parameter order here is ace then city, but Upgrade takes city then ace; both send
        /// the city as "cid".
        /// </summary>
        public void Activate(int aceId, int cityId)
        {
            SendAndWait(RequestBuilder.Build(ACE_ACTIVATE)
                .AddParam("cid", cityId)
                .AddParam("aid", aceId));
        }

        public void Upgrade(int cityId, int aceId, ObtainType obtain)
        {
            // The ObtainType is sent as its integer value under "oid".
            SendAndWait(RequestBuilder.Build(ACE_UPGRADE)
                .AddParam("cid", cityId)
                .AddParam("id", aceId)
                .AddParam("oid", (int) obtain));
        }

        /// <summary>
        /// processKey identifies the running upgrade and is sent as "pid"; Speedup sends the same
        /// key.
        /// </summary>
        public void Cancel(string processKey, int cityId)
        {
            SendAndWait(RequestBuilder.Build(ACE_UPGRADE_CANCEL)
                .AddParam("cid", cityId)
                .AddParam("pid", processKey));
        }

        public void Speedup(string processKey, int cityId, int itemId, int count, bool useMoney)
        {
            // itemId, count and useMoney are forwarded unchanged; nothing checks for a zero or
            // negative count.
            SendAndWait(RequestBuilder.Build(ACE_UPGRADE_SPEEDUP)
                .AddParam("cid", cityId)
                .AddParam("pid", processKey)
                .AddParam("iid", itemId)
                .AddParam("c", count)
                .AddParam("m", useMoney));
        }
    }
}
