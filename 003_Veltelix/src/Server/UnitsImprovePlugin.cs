using HSServer;

namespace Server
{
    /// <summary>
    ///   plugin for processing units improvements actions
    /// </summary>
    public class UnitsImprovePlugin : BasePlugin
    {
        /// <summary>
        /// As in UnitPlugin, "act." codes are client requests and the rest are server pushes.
        /// </summary>
        public const string UNITS_IMPROVE_ADD = "uim.add";
        public const string UNITS_IMPROVE_UPDATE = "uim.upd";
        public const string UNITS_IMPROVE_DELETE = "uim.del";
        public const string UNIT_IMPROVE_QUEUE_ADD = "uiq.add";
        public const string UNIT_IMPROVE_QUEUE_UPDATE = "uiq.upd";
        public const string UNIT_IMPROVE_QUEUE_DELETE = "uiq.del";
        public const string UNIT_IMPROVE_ADD_RQ = "act.uis";
        public const string UNIT_IMPROVE_SPEED_UP_RQ = "act.uss";
        public const string UNIT_IMPROVE_CANCEL_RQ ="act.uic";

        public UnitsImprovePlugin(ServerController server)
        {
            server.AddServerEventListener(UNITS_IMPROVE_ADD, UnitsImproveAddHandler);
            server.AddServerEventListener(UNITS_IMPROVE_UPDATE, UnitsImproveUpdateHandler);
            server.AddServerEventListener(UNITS_IMPROVE_DELETE, UnitsImproveDeleteHandler);
            server.AddServerEventListener(UNIT_IMPROVE_QUEUE_ADD, UnitImproveQueueAddHandler);
            server.AddServerEventListener(UNIT_IMPROVE_QUEUE_UPDATE, UnitImproveQueueUpdateHandler);
            server.AddServerEventListener(UNIT_IMPROVE_QUEUE_DELETE, UnitImproveQueueDeleteHandler);
            // The speed-up request code is also registered as a listener, so the server's reply is
            // raised as SuccessSpeedUp.
            server.AddServerEventListener(UNIT_IMPROVE_SPEED_UP_RQ, UnitImproveSpeedUpHandler);
        }

        /// <summary>
        ///   Improve unit
        /// </summary>
        /// <param name="improveId"> Improve id </param>
        /// <param name="obtain"> Obtains type </param>
        public void Improve(int improveId, Braredex.Vikings.Server.API.Dictionary.ObtainType obtain)
        {
            // No city id is sent, unlike the unit requests; the improve id alone identifies the
            // target. The obtain type goes out as its integer value.
            SendAndWait(RequestBuilder.Build(UnitsImprovePlugin.UNIT_IMPROVE_ADD_RQ).AddParam("iid", improveId).AddParam("oid",(int)obtain));
        }

        /// <summary>
        ///   Speed up unit improve
        /// </summary>
        /// <param name="key"> Queue key </param>
        /// <param name="itemId"> Inventory item id, only valid for inventory item obtain type </param>
        /// <param name="money"> Spend money flag </param>
        /// <param name="count"> Count speed up </param>
        public void SpeedUp(string key, int itemId, bool money, int count)
        {
            // Queue keys travel as "ikk" here and in Cancel, while "iid" holds the item id; the
            // money flag is sent as 1 or 0.
            SendAndWait(RequestBuilder.Build(UnitsImprovePlugin.UNIT_IMPROVE_SPEED_UP_RQ).AddParam("ikk", key).AddParam("iid", itemId).AddParam("m", money ? 1 : 0).AddParam("c", count));
        }

        /// <summary>
        ///   Cancel units improve
        /// </summary>
        /// <param name="key"> Queue task key </param>
        public void Cancel(string key)
        {
            // Cancel has no listener of its own; its outcome reaches the client through the
            // QueueChanged and Changed pushes.
            SendAndWait(RequestBuilder.Build(UnitsImprovePlugin.UNIT_IMPROVE_CANCEL_RQ).AddParam("ikk", key));
        }

        /// <summary>
        ///   Event changed units improve 'Constant.Events.UNITS_IMPROVE_ADD'
        /// </summary>
        public event UpdateHandler<UnitsImprovesEventData> Changed;

        /// <summary>
        ///   Event changed units improve queue 'Constant.Events.Responses.UNIT_IMPROVE_ADD_QUEUE'
        /// </summary>
        public event UpdateHandler<UnitImproveQueueEventData> QueueChanged;

        /// <summary>
        ///   Event success speed up unit improve queue 'Constant.Events.Responses.UNIT_IMPROVE_SPEED_UP'
        /// </summary>
        public event UpdateHandler<UnitImproveQueueEventData> SuccessSpeedUp;

        /// <summary>
        /// Changed carries improvement records and QueueChanged carries queue entries; each is
        /// raised with Add, Update or Remove by its push code.
        /// </summary>
        private void UnitsImproveAddHandler(SocketEventData data)
        {
            if(Changed != null) Changed(UpdateTypes.Add, new UnitsImprovesEventData(data));
        }

        private void UnitsImproveUpdateHandler(SocketEventData data)
        {
            if(Changed != null) Changed(UpdateTypes.Update, new UnitsImprovesEventData(data));
        }

        private void UnitsImproveDeleteHandler(SocketEventData data)
        {
            if(Changed != null) Changed(UpdateTypes.Remove, new UnitsImprovesEventData(data));
        }

        private void UnitImproveQueueAddHandler(SocketEventData data)
        {
            if(QueueChanged != null) QueueChanged(UpdateTypes.Add, new UnitImproveQueueEventData(data));
        }

        private void UnitImproveQueueUpdateHandler(SocketEventData data)
        {
            if(QueueChanged != null) QueueChanged(UpdateTypes.Update, new UnitImproveQueueEventData(data));
        }

        private void UnitImproveQueueDeleteHandler(SocketEventData data)
        {
            if(QueueChanged != null) QueueChanged(UpdateTypes.Remove, new UnitImproveQueueEventData(data));
        }

        private void UnitImproveSpeedUpHandler(SocketEventData data)
        {
            if(SuccessSpeedUp != null) SuccessSpeedUp(UpdateTypes.Update, new UnitImproveQueueEventData(data));
        }
    }
}
