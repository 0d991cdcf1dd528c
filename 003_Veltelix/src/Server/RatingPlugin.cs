using Braredex.Vikings.Server.API;
using Data;

namespace Server
{
	/// <summary>
	/// Client connector for the ratings. Its commands keep the names declared in GamePlugin: a page
	/// of the players' rating of a type and period (act.rtt) comes back as rtn.rtt, the clans'
	/// (act.rat) as rtn.alt.
	/// </summary>
	public class RatingPlugin : BasePlugin
	{
		#region Constructors
		public RatingPlugin(ServerController server)
		{
			server.AddServerEventListener(GamePlugin.RATING_LIST_TOTAL, RatingListHandler);
			server.AddServerEventListener(GamePlugin.RATING_LIST_ALLIANCE, AllianceRatingListHandler);
		}
		#endregion


		#region Events
		public event ParameterHandler<RatingsEventData> RatingsReceived;

		public event ParameterHandler<RatingsEventData> AllianceRatingsReceived;
		#endregion


		#region Methods
		/// <summary>
		/// Asks for count rows from the row from of the players' or the clans' rating.
		/// </summary>
		public void RequestRatings(RatingType type, RatingPeriodType period, int from, int count, bool alliance)
		{
			string command = alliance ? GamePlugin.RATING_GET_LIST_ALLIANCE : GamePlugin.RATING_GET_LIST_TOTAL;
			SendAndWait(RequestBuilder.Build(command).AddParam("rid", (int)type).AddParam("pid", (int)period).AddParam("f", from).AddParam("c", count));
		}
		#endregion


		#region Handlers
		private void RatingListHandler(SocketEventData data)
		{
			if (RatingsReceived != null)
				RatingsReceived(new RatingsEventData(data));
		}

		private void AllianceRatingListHandler(SocketEventData data)
		{
			if (AllianceRatingsReceived != null)
				AllianceRatingsReceived(new RatingsEventData(data));
		}
		#endregion
	}
}
