/*
 * Turns the server's competition events into typed C# events and sends the competition requests.
 * The constructor registers one private handler per server event name. Each handler does nothing
 * when its public event has no subscriber, so no payload is parsed then; otherwise it wraps the
 * event's data and raises the event. Every request is built with RequestBuilder, carries the timer
 * id under "tid", and goes out through SendAndWait.
 */
using Data;
using Braredex.Vikings.Server.API.Dictionary;

namespace Server
{
	/// <summary>
	/// Client connector for competitions. New competitions arrive as cmp.add with the list under
	/// "cmp"; every other event carries one competition as its own fields, keyed by its timer id
	/// ("tid").
	/// </summary>
	public class CompetitionsPlugin : BasePlugin
	{
		#region Commands
		/// <summary>
		/// The cmp. names are pushed by the server and each one is listened for in the constructor;
		/// the act. names are the requests the methods below send.
		/// </summary>
		public const string COMPETITION_ADD = "cmp.add";
		public const string COMPETITION_DELETE = "cmp.del";
		public const string COMPETITION_OPEN = "cmp.opn";
		public const string COMPETITION_RATING = "cmp.rtn";
		public const string COMPETITION_UPDATE_POINTS = "cmp.upp";
		public const string COMPETITION_UPDATE_STATUS = "cmp.ups";
		public const string COMPETITION_UPDATE_PRESENTS = "cmp.upr";
		public const string COMPETITION_UPDATE_STAGE = "cmp.stg";
		public const string COMPETITION_ALLIANCE_MEMBERS = "cmp.amb";
		public const string COMPETITION_GET_OPEN_INFO = "act.cmo";
		public const string COMPETITION_GET_RATING = "act.cmr";
		public const string COMPETITION_GET_THRONE_BATTLE_RATING = "act.cmt";
		public const string COMPETITION_GET_ALLIANCE_MEMBERS = "act.cma";
		public const string COMPETITION_TAKE_PRESENTS = "act.cmp";
		#endregion


		#region Constructors
		/// <summary>
		/// Listening starts as soon as the plugin is built; a competition event that arrives while
		/// its public event has no subscriber is dropped by its handler.
		/// </summary>
		public CompetitionsPlugin(ServerController server)
		{
			server.AddServerEventListener(COMPETITION_ADD, EventAddHandler);
			server.AddServerEventListener(COMPETITION_DELETE, EventDeleteHandler);
			server.AddServerEventListener(COMPETITION_OPEN, EventOpenHandler);
			server.AddServerEventListener(COMPETITION_RATING, EventRatingHandler);
			server.AddServerEventListener(COMPETITION_UPDATE_POINTS, EventUpdatePointsHandler);
			server.AddServerEventListener(COMPETITION_UPDATE_STATUS, EventUpdateStatusHandler);
			server.AddServerEventListener(COMPETITION_UPDATE_PRESENTS, EventUpdatePresentsHandler);
			server.AddServerEventListener(COMPETITION_UPDATE_STAGE, EventUpdateStageHandler);
			server.AddServerEventListener(COMPETITION_ALLIANCE_MEMBERS, AllianceMembersHandler);
		}
		#endregion


		#region Events
		/// <summary>
		/// EventAdd is the only event handed a CompetitionEventData built from the whole socket
		/// event; every other event here gets a single CompetitionData.
		/// </summary>
		public event ParameterHandler<CompetitionEventData> EventAdd;

		public event ParameterHandler<CompetitionData> EventDelete;

		public event ParameterHandler<CompetitionData> EventOpen;

		public event ParameterHandler<CompetitionData> EventRating;

		public event ParameterHandler<CompetitionData> EventUpdatePoints;

		public event ParameterHandler<CompetitionData> EventUpdateStatus;

		public event ParameterHandler<CompetitionData> EventUpdatePresents;

		public event ParameterHandler<CompetitionData> EventUpdateStage;

		public event ParameterHandler<CompetitionData> CompetitionAllianceMembers;
		#endregion


		#region Methods
		public void GetOpenInfo(int timerId)
		{
			SendAndWait(RequestBuilder.Build(COMPETITION_GET_OPEN_INFO)
				.AddParam("tid", timerId));
		}

		/// <summary>
		/// Asks for count places starting at from; league narrows the rating to the given league,
		/// kingdomBattle to the kingdoms' battle. A page asked for again while it is on its way is not
		/// sent twice (the panel's tabs are built, then built again on its open info).
		/// </summary>
		public void GetRatingInfo(int timerId, CompetitionLeagueType leagueType, int from, float count, bool league = false, bool kingdomBattle = false)
		{
			// count is truncated toward zero by the cast, so 20.9 asks for 20 places and 0.5 for
			// none. leagueType goes as its enum number under "lid", and the two flags go as
			// booleans.
			SendAndWait(RequestBuilder.Build(COMPETITION_GET_RATING)
				.AddParam("tid", timerId)
				.AddParam("lid", (int) leagueType)
				.AddParam("f", from)
				.AddParam("c", (int) count)
				.AddParam("lg", league)
				.AddParam("kb", kingdomBattle)
				.SetSingleInstance(true));
		}

		/// <summary>
		/// The throne battle rating around the given throne location.
		/// </summary>
		public void GetThroneBattleRatingInfo(int timerId, int from, int count, Point point)
		{
			// The location is sent as x and y, with its Z under "kid", the same three fields the
			// march requests use for a point; here count is already an int and no single-instance
			// flag is set.
			SendAndWait(RequestBuilder.Build(COMPETITION_GET_THRONE_BATTLE_RATING)
				.AddParam("tid", timerId)
				.AddParam("f", from)
				.AddParam("c", count)
				.AddParam("x", point.X)
				.AddParam("y", point.Y)
				.AddParam("kid", point.Z));
		}

		public void GetAllianceMembers(int timerId)
		{
			// Marked single-instance like the rating request, so a second ask made while one is
			// pending is not sent again.
			SendAndWait(RequestBuilder.Build(COMPETITION_GET_ALLIANCE_MEMBERS)
				.AddParam("tid", timerId)
				.SetSingleInstance(true));
		}

		public void TakePresents(int timerId)
		{
			SendAndWait(RequestBuilder.Build(COMPETITION_TAKE_PRESENTS)
				.AddParam("tid", timerId));
		}
		#endregion


		#region Handlers
		/// <summary>
		/// Passes the whole SocketEventData, unlike the handlers below, which pass only its Data
		/// and ReceiveTime.
		/// </summary>
		private void EventAddHandler(SocketEventData data)
		{
			if (EventAdd != null)
				EventAdd(new CompetitionEventData(data));
		}

		/// <summary>
		/// A new CompetitionData is built for each event and shared by every subscriber of that
		/// event, with the receive time passed alongside the payload.
		/// </summary>
		private void EventDeleteHandler(SocketEventData data)
		{
			if (EventDelete != null)
				EventDelete(new CompetitionData(data.Data, data.ReceiveTime));
		}

		private void EventOpenHandler(SocketEventData data)
		{
			if (EventOpen != null)
				EventOpen(new CompetitionData(data.Data, data.ReceiveTime));
		}

		private void EventRatingHandler(SocketEventData data)
		{
			if (EventRating != null)
				EventRating(new CompetitionData(data.Data, data.ReceiveTime));
		}

		private void EventUpdatePointsHandler(SocketEventData data)
		{
			if (EventUpdatePoints != null)
				EventUpdatePoints(new CompetitionData(data.Data, data.ReceiveTime));
		}

		private void EventUpdateStatusHandler(SocketEventData data)
		{
			if (EventUpdateStatus != null)
				EventUpdateStatus(new CompetitionData(data.Data, data.ReceiveTime));
		}

		private void EventUpdatePresentsHandler(SocketEventData data)
		{
			if (EventUpdatePresents != null)
				EventUpdatePresents(new CompetitionData(data.Data, data.ReceiveTime));
		}

		private void EventUpdateStageHandler(SocketEventData data)
		{
			if (EventUpdateStage != null)
				EventUpdateStage(new CompetitionData(data.Data, data.ReceiveTime));
		}

		private void AllianceMembersHandler(SocketEventData data)
		{
			// Raised under a name without the Event prefix, but handled like the others: a
			// CompetitionData from the payload and the receive time.
			if (CompetitionAllianceMembers != null)
				CompetitionAllianceMembers(new CompetitionData(data.Data, data.ReceiveTime));
		}
		#endregion
	}
}
