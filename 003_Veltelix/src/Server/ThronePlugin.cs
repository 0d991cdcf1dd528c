/*
 * Sends throne and emperor-present requests for a map location and raises typed events for five
 * incoming cap.* commands. Each location is a Point: its Z goes out under kid and its X and Y
 * under x and y. The location type goes under lid in every request except TransferThrone. Each
 * handler wraps the raw data.Data in its own data class and raises its event only when someone has
 * subscribed. None of the act.* commands is registered as a listener.
 */
namespace Server
{
	using Data;
	using Braredex.Vikings.Server.API;
	using Braredex.Vikings.Server.API.Dictionary;
	
	public class ThronePlugin : BasePlugin
	{
		#region Commands
		
		public const string TRANSFER_THRONE = "act.tcl";
		public const string REQUEST_THRONE_WINNERS = "act.cwl";
		public const string THRONE_ACTIVE_WINNERS = "cap.awl";
		public const string THRONE_ALLTIME_WINNERS = "cap.cwl";
		public const string THRONE_WINNER_INDICATOR = "cap.cwi";
		public const string REQUEST_EMPEROR_PRESENT_ARMORS = "act.cwa";
		public const string EMPEROR_PRESENT_ARMORS = "cap.cwa";
		public const string TAKE_EMPEROR_PRESENT_ARMOR = "act.cwt";
		public const string REQUEST_EMPEROR_PRESENT_ITEMS = "act.cwpl";
		public const string EMPEROR_PRESENT_ITEMS = "cap.cwpl";
		public const string SEND_EMPEROR_PRESENT_ITEM = "act.cwps";
		#endregion
		
		#region Events
		
		public event ParameterHandler<ActiveThroneWinnersData> ActiveThroneWinners;

		public event ParameterHandler<AllTimeThroneWinnersData> AllTimeThroneWinners;

		public event ParameterHandler<ThroneWinnerIndicatorData> ThroneWinnerIndicator;

		public event ParameterHandler<EmperorPresentArmorsData> EmperorPresentArmors;
		
		public event ParameterHandler<EmperorPresentItemsData> EmperorPresentItems;
		#endregion
		
		#region Constructors
		
		public ThronePlugin(ServerController server)
		{
			server.AddServerEventListener(THRONE_ACTIVE_WINNERS, ActiveThroneWinnersHandler);
			server.AddServerEventListener(THRONE_ALLTIME_WINNERS, AllTimeThroneWinnersHandler);
			server.AddServerEventListener(EMPEROR_PRESENT_ARMORS, EmperorPresentArmorsHandler);
			server.AddServerEventListener(EMPEROR_PRESENT_ITEMS, EmperorPresentItemsHandler);
			server.AddServerEventListener(THRONE_WINNER_INDICATOR, ThroneWinnerIndicatorHandler);
		}
		#endregion
		
		#region Methods
		
		/// <summary>
		/// Sends the target user id and the location but no location type, unlike every other
		/// request here.
		/// </summary>
		public void TransferThrone(int userId, Point point)
		{
			SendAndWait (RequestBuilder
				.Build(TRANSFER_THRONE)
				.AddParam("uid", userId)
				.AddParam("kid", point.Z)
				.AddParam("x", point.X)
				.AddParam("y", point.Y));
		}

		/// <summary>
		/// Passes the paging values through unchanged, with no range check. For example, from 20
		/// and count 10 become f=20 and c=10.
		/// </summary>
		public void RequestAllThroneWinners(Point pt, LocationType location, int from, int count)
		{
			SendAndWait(RequestBuilder
				.Build(REQUEST_THRONE_WINNERS)
				.AddParam("kid", pt.Z)
				.AddParam("lid", (int)location)
				.AddParam("x", pt.X)
				.AddParam("y", pt.Y)
				.AddParam("f", from)
				.AddParam("c", count));
		}
		
		public void RequestEmperorPresentArmors(Point pt, LocationType location, int timerId = 0)
		{
			RequestBuilder builder = RequestBuilder
				.Build(REQUEST_EMPEROR_PRESENT_ARMORS)
				.AddParam("kid", pt.Z)
				.AddParam("lid", (int)location)
				.AddParam("x", pt.X)
				.AddParam("y", pt.Y);

			// tid is added only for a positive timer id, so the default 0 or any negative value
			// sends the request without it.
			if (timerId > 0)
				builder.AddParam("tid", timerId);

			SendAndWait(builder);
		}
		
		/// <summary>
		/// Identifies the armor by id under aid and sends the full location, including its type.
		/// </summary>
		public void TakeEmperorPresentArmor(int armorId, Point pt, LocationType location)
		{
			SendAndWait (RequestBuilder
				.Build(TAKE_EMPEROR_PRESENT_ARMOR)
				.AddParam("aid", armorId)
				.AddParam("kid", pt.Z)
				.AddParam("lid", (int)location)
				.AddParam("x", pt.X)
				.AddParam("y", pt.Y));
		}
		
		public void RequestEmperorPresentItems(Point pt, LocationType location, int timerId = 0)
		{
			RequestBuilder builder = RequestBuilder
				.Build(REQUEST_EMPEROR_PRESENT_ITEMS)
				.AddParam("kid", pt.Z)
				.AddParam("lid", (int)location)
				.AddParam("x", pt.X)
				.AddParam("y", pt.Y);
			
			// Follows the same rule as the armor request: tid is sent only when timerId is above
			// 0.
			if (timerId > 0)
				builder.AddParam("tid", timerId);

			SendAndWait(builder);
		}
		
		/// <summary>
		/// Sends the item id and the recipient's user id together with the full location, including
		/// its type under lid.
		/// </summary>
		public void SendEmperorPresentItem(int itemId, int userId, Point pt, LocationType location)
		{
			SendAndWait(RequestBuilder
				.Build(SEND_EMPEROR_PRESENT_ITEM)
				.AddParam("iid", itemId)
				.AddParam("uid", userId)
				.AddParam("kid", pt.Z)
				.AddParam("lid", (int)location)
				.AddParam("x", pt.X)
				.AddParam("y", pt.Y));
		}
		#endregion 
		
		#region Handlers

		/// <summary>
		/// Every handler in this region builds its data object only when its event has subscribers.
		/// Messages with no listener are dropped without creating one.
		/// </summary>
		private void AllTimeThroneWinnersHandler(SocketEventData data)
		{
			if (AllTimeThroneWinners != null)
				AllTimeThroneWinners(new AllTimeThroneWinnersData(data.Data));
		}
		
		private void ActiveThroneWinnersHandler(SocketEventData data)
		{
			if(ActiveThroneWinners != null)
				ActiveThroneWinners(new ActiveThroneWinnersData(data.Data));
		}
		
		private void EmperorPresentArmorsHandler(SocketEventData data)
		{
			if (EmperorPresentArmors != null)
				EmperorPresentArmors(new EmperorPresentArmorsData(data.Data));
		}
		
		private void EmperorPresentItemsHandler(SocketEventData data)
		{
			if (EmperorPresentItems != null)
				EmperorPresentItems(new EmperorPresentItemsData(data.Data));
		}
		
		private void ThroneWinnerIndicatorHandler(SocketEventData data)
		{
			if (ThroneWinnerIndicator != null)
				ThroneWinnerIndicator(new ThroneWinnerIndicatorData(data.Data));
		} 
		#endregion
	}
}
