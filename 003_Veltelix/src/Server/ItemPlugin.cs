/*
 * Relays item messages from the server to subscribers and sends item purchase, use and skin
 * requests. Add, update and delete messages each raise ItemsChanged with the matching update type.
 * The two random-box codes share RandomBoxOpened and differ only in the RandomBoxType tag passed
 * along with the raw message. Requests are built with RequestBuilder and sent through SendAndWait.
 */
using System.Collections.Generic;
using Data;

namespace  Server
{
    public class ItemPlugin : BasePlugin
    {
        public event UpdateHandler<ItemEventData> ItemsChanged;
        /// <summary>
        /// Subscribers get the unparsed SocketEventData and must read the box contents themselves.
        /// </summary>
        public event Parameter2Handler<SocketEventData, RandomBoxType> RandomBoxOpened;
		public const string ITEM_ADD = "itm.add";
		public const string ITEM_UPDATE = "itm.upd";
		public const string ITEM_DELETE = "itm.del";

        public const string SUCCUSS_ITEM_BUY = "act.itb";
        public const string SUCCUSS_ITEM_BUY_AND_USE = "act.itbu";
        public const string SUCCESS_ITEM_USE = "act.itu";
		
		public const string SUCCESS_APPLY_SKIN = "act.cts";
        public const string ITEM_CHEST_APPLY = "itm.chs";
        public const string ITEM_EVENT_BUY = "itm.chs";
        public const string SKINS_UPDATE = "cty.csu";

        public const string ITEM_RANDOM_BOX_OPENED = "itm.rco";
        public const string FRAGMENT_RANDOM_BOX_OPENED = "itm.rfo";

        public ItemPlugin(ServerController server) : base(server)
		{
			Server.AddServerEventListener(ITEM_ADD, ItemAddHandler);
			Server.AddServerEventListener(ITEM_UPDATE, ItemUpdateHandler);
			Server.AddServerEventListener(ITEM_DELETE, ItemDeleteHandler);
			Server.AddServerEventListener(ITEM_RANDOM_BOX_OPENED, ItemRandomBoxOpenedHandler);
			Server.AddServerEventListener(FRAGMENT_RANDOM_BOX_OPENED, FragmentRandomBoxOpenedHandler);
        }

		private void ItemAddHandler(SocketEventData data)
		{
			if (ItemsChanged != null)
				ItemsChanged(UpdateTypes.Add, new ItemEventData(data));
		}
		
		private void ItemUpdateHandler(SocketEventData data)
		{
			if (ItemsChanged != null)
				ItemsChanged(UpdateTypes.Update, new ItemEventData(data));
		}
		
		private void ItemDeleteHandler(SocketEventData data)
		{
			if (ItemsChanged != null)
				ItemsChanged(UpdateTypes.Remove, new ItemEventData(data));
		}

        public void ItemRandomBoxOpenedHandler(SocketEventData data)
        {
            if (RandomBoxOpened != null)
                RandomBoxOpened(data, RandomBoxType.Item);
        }

        private void FragmentRandomBoxOpenedHandler(SocketEventData data)
        {
            if (RandomBoxOpened != null)
                RandomBoxOpened(data, RandomBoxType.Fragment);
        }

        /// <summary>
        /// Unlike BuyItem, this request carries a city id alongside the item and count; count
        /// defaults to 1.
        /// </summary>
        public void BuyAndUseItem(int id, int cityId, int count = 1)
        {
            RequestBuilder packet = RequestBuilder.Build(SUCCUSS_ITEM_BUY_AND_USE)
                .AddParam("iid", id)
                .AddParam("cid", cityId)
                .AddParam("c", count);
            // Buy, buy-and-use and use requests are all marked SingleInstance before sending,
            // whereas ApplySkin is not.
            packet.SingleInstance = true;
            SendAndWait(packet);
        }

        /// <summary>
        /// money defaults to true and is sent as 1 or 0, and a plain purchase sends no city id.
        /// </summary>
        public void BuyItem(int id, bool money = true, int count = 1)
        {
            RequestBuilder packet = RequestBuilder.Build(SUCCUSS_ITEM_BUY)
                .AddParam("iid", id)
                .AddParam("m", money ? 1 : 0)
                .AddParam("c", count);
            packet.SingleInstance = true;
            SendAndWait(packet);
        }

        /// <summary>
        /// Item usage request
        /// </summary>
        public void UseItem(int cityId, int id,int count = 1)
        {
            // Parameter order here is city then item, the reverse of BuyAndUseItem's signature,
            // though both send the same keys.
            RequestBuilder packet = RequestBuilder.Build(SUCCESS_ITEM_USE)
                .AddParam("cid", cityId)
                .AddParam("iid", id)
                .AddParam("c", count);
            packet.SingleInstance = true;
            SendAndWait(packet);
        }

        /// <summary>
        /// Apply skin request
        /// </summary>
        public void ApplySkin(int cityId, int id)
        {
            // The skin id goes under sid, not iid as in the item requests.
            SendAndWait(RequestBuilder.Build(SUCCESS_APPLY_SKIN)
                .AddParam("cid", cityId)
                .AddParam("sid", id));
        }
    }
}
