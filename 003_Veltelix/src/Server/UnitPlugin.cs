using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;
using HSServer;

namespace Server
{
    /// <summary>
    ///   plugin for processing unit actions on city
    /// </summary>
    public class UnitPlugin : BasePlugin
    {
        /// <summary>
        /// Codes with the "act." prefix name client requests; the other prefixes name updates
        /// pushed by the server. A code is the wire value and must stay identical to what the
        /// server sends or expects.
        /// </summary>
        public const string UNITS_UPDATE = "unt.upd";
        public const string UNITS_DELETE = "unt.del";
        public const string UNITS_ADD_QUEUE = "utq.add";
        public const string UNITS_UPDATE_QUEUE = "utq.upd";
        public const string UNITS_DELETE_QUEUE = "utq.del";
        public const string UNITS_WALL_UPDATE = "wll.upd";
        public const string UNITS_WALL_DELETE = "wll.del";
        /// <summary>
        /// UNITS_SUCCESS_BUY, UNITS_SUCCESS_DELETE, the two wall codes and UNITS_REMOVE are only
        /// sent; only UNITS_SUCCESS_SPEED_UP is both sent and listened for here.
        /// </summary>
        public const string UNITS_SUCCESS_BUY = "act.uta";
        public const string UNITS_SUCCESS_SPEED_UP = "act.uts";
        public const string UNITS_SUCCESS_DELETE = "act.utd";
        public const string UNITS_SUCCESS_ADD_WALL = "act.wla";
        public const string UNITS_SUCCESS_DELETE_WALL = "act.wld";
        public const string UNITS_REMOVE = "act.und";
        public const string UNITS_ACCESS_UPDATE = "aut.upd";

        /// <summary>
        /// Subscribes every push code at construction, so one instance per server controller is
        /// expected; a second instance would raise every event twice.
        /// </summary>
        public UnitPlugin(ServerController server)
        {
            server.AddServerEventListener(UNITS_UPDATE, UnitsUpdateHandler);
            server.AddServerEventListener(UNITS_DELETE, UnitsDeleteHandler);
            server.AddServerEventListener(UNITS_ADD_QUEUE, UnitsAddQueueHandler);
            server.AddServerEventListener(UNITS_UPDATE_QUEUE, UnitsUpdateQueueHandler);
            server.AddServerEventListener(UNITS_DELETE_QUEUE, UnitsDeleteQueueHandler);
            server.AddServerEventListener(UNITS_WALL_UPDATE, UnitsWallUpdateHandler);
            server.AddServerEventListener(UNITS_WALL_DELETE, UnitsWallDeleteHandler);
            // The speed-up request code doubles as the listener key, so the server's reply to
            // Speedup arrives through SuccessSpeedUp.
            server.AddServerEventListener(UNITS_SUCCESS_SPEED_UP, UnitsSuccessSpeedUpHandler);
        }

        /// <summary>
        ///   Buy unit
        /// </summary>
        /// <param name="cityId"> City id </param>
        /// <param name="id"> UnitType </param>
        /// <param name="count"> count </param>
        /// <param name="obtains"> ObtainType </param>
        public void Buy(int cityId, UnitId id, long count, ObtainType obtains)
        {
            // The enum arguments go out as their integer values, so renumbering UnitId or
            // ObtainType changes what the server receives.
            SendAndWait(RequestBuilder.Build(UnitPlugin.UNITS_SUCCESS_BUY).AddParam("cid", cityId).AddParam("uid", (int) id).AddParam("c", count).AddParam("oid", (int)obtains));
        }

        /// <summary>
        ///   Speedup unit queue
        /// </summary>
        /// <param name="cityId"> City id </param>
        /// <param name="queueKey"> queue task key </param>
        /// <param name="itemId"> Inventory item id, only valid for inventory item obtain type </param>
        /// <param name="money"> Spend money flag </param>
        /// <param name="count"> Count speed up </param>
        public void Speedup(int cityId, string queueKey, int itemId, bool money, int count)
        {
            // The flag is sent as 1 or 0 rather than a JSON boolean; itemId is always sent, even
            // when money is true.
            SendAndWait(RequestBuilder.Build(UnitPlugin.UNITS_SUCCESS_SPEED_UP).AddParam("cid", cityId).AddParam("tkk", queueKey).AddParam("iid", itemId).AddParam("m", money ? 1 : 0).AddParam("c", count));
        }

        /// <summary>
        ///   Remove unit from queue
        /// </summary>
        /// <param name="cityId"> City id </param>
        /// <param name="key"> Unit queue key </param>
        public void DeleteQueue(int cityId, string key)
        {
            // Uses the same "tkk" key name as Speedup, so both requests identify a queue task the
            // same way.
            SendAndWait(RequestBuilder.Build(UnitPlugin.UNITS_SUCCESS_DELETE).AddParam("cid", cityId).AddParam("tkk", key));
        }

        /// <summary>
        ///   Hide unit in wall
        /// </summary>
        /// <param name="cityId"> City id </param>
        /// <param name="units"> Reference to hide units dictionary by type and count </param>
        public void Hide(int cityId, Dictionary<UnitId, long> units)
        {
            // The dictionary is serialized once, when the request is built, so later changes to it
            // do not reach the request.
            SendAndWait(RequestBuilder.Build(UnitPlugin.UNITS_SUCCESS_ADD_WALL).AddParam("cid", cityId).AddParam("unt", DataHelper.CreateUnitsJson(units)));
        }

        /// <summary>
        ///   Unhide unit from wall
        /// </summary>
        /// <param name="cityId"> City id </param>
        /// <param name="units"> Reference to unhide units dictionary by type and count </param>
        public void Unhide(int cityId, Dictionary<UnitId, long> units)
        {
            SendAndWait(RequestBuilder.Build(UnitPlugin.UNITS_SUCCESS_DELETE_WALL).AddParam("cid", cityId).AddParam("unt", DataHelper.CreateUnitsJson(units)));
        }

        /// <summary>
        ///   Update unit count
        /// </summary>
        /// <param name="cityId"> City id </param>
        /// <param name="unitId"> Update unit type </param>
        /// <param name="count"> New unit count </param>
        public void Remove(int cityId, UnitId unitId, long count)
        {
            // Despite its name, this request carries a count for one unit type, matching the
            // summary's "new unit count".
            SendAndWait(RequestBuilder.Build(UnitPlugin.UNITS_REMOVE).AddParam("cid", cityId).AddParam("uid", (int) unitId).AddParam("c", count));
        }

        /// <summary>
        ///   Event changed units 'Constant.Events.Responses.UNITS_ADD'
        /// </summary>
        public event UpdateHandler<Data.UnitEventData> Changed;

        /// <summary>
        ///   Event success speedup units 'Constant.Events.Responses.UNITS_SPEEDUP'
        /// </summary>
        public event UpdateHandler<Data.UnitEventData> SuccessSpeedUp;

        /// <summary>
        ///   Event changed units queue 'Constant.Events.Responses.UNITS_ADD_QUEUE'
        /// </summary>
        public event UpdateHandler<Data.UnitEventData> QueueChanged;

        /// <summary>
        ///   Event changed units on wall 'Constant.Events.Responses.UNITS_WALL_ADD'
        /// </summary>
        public event UpdateHandler<Data.UnitEventData> HideoutChanged;

        /// <summary>
        /// Each handler builds a new event data object only when someone is subscribed, so with no
        /// listeners the payload is never parsed.
        /// </summary>
        private void UnitsSuccessSpeedUpHandler(SocketEventData data)
        {
            if(SuccessSpeedUp != null) SuccessSpeedUp(UpdateTypes.Update, new Data.UnitEventData(data));
        }

        private void UnitsUpdateHandler(SocketEventData data)
        {
            if(Changed != null) Changed(UpdateTypes.Update, new Data.UnitEventData(data));
        }

        /// <summary>
        /// Deletes are reported through Changed with UpdateTypes.Remove, not through a separate
        /// event; subscribers must branch on the update type.
        /// </summary>
        private void UnitsDeleteHandler(SocketEventData data)
        {
            if(Changed != null) Changed(UpdateTypes.Remove, new Data.UnitEventData(data));
        }

        private void UnitsAddQueueHandler(SocketEventData data)
        {
            if(QueueChanged != null) QueueChanged(UpdateTypes.Add, new Data.UnitEventData(data));
        }

        private void UnitsUpdateQueueHandler(SocketEventData data)
        {
            if(QueueChanged != null) QueueChanged(UpdateTypes.Update, new Data.UnitEventData(data));
        }

        private void UnitsDeleteQueueHandler(SocketEventData data)
        {
            if(QueueChanged != null) QueueChanged(UpdateTypes.Remove, new Data.UnitEventData(data));
        }

        /// <summary>
        /// Wall pushes have update and delete codes only, so HideoutChanged never reports
        /// UpdateTypes.Add.
        /// </summary>
        private void UnitsWallUpdateHandler(SocketEventData data)
        {
            if(HideoutChanged != null) HideoutChanged(UpdateTypes.Update, new Data.UnitEventData(data));
        }

        private void UnitsWallDeleteHandler(SocketEventData data)
        {
            if(HideoutChanged != null) HideoutChanged(UpdateTypes.Remove, new Data.UnitEventData(data));
        }
    }
}
