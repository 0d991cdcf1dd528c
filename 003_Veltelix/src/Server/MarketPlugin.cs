using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;

namespace Server
{
	/// <summary>
	/// The market: resources sent to a clansman. The server answers with the caravan's march
	/// (mrq.add, a ResourceTransport march) and the city's resources (rss.upd), which the march and
	/// city plugins take, then with the request's own name.
	/// </summary>
	public class MarketPlugin : BasePlugin
	{
		#region Commands
		public const string SEND_RESOURCES = "act.mrt";
		#endregion

		#region Constructors
		public MarketPlugin(ServerController server)
		{
		}
		#endregion

		#region Methods
		/// <summary>
		/// Sends the amounts of each resource from the city to the clansman's city.
		/// </summary>
		public void SendResources(int cityId, int userId, Dictionary<ResourceType, long> resources)
		{
			var array = new JSONArray();
			foreach (var pair in resources)
			{
				if (pair.Value <= 0)
				{
					continue;
				}
				var node = new JSONClass();
				node["rid"] = ((int)pair.Key).ToString();
				node["v"] = pair.Value.ToString();
				array.Add(node);
			}
			SendAndWait(RequestBuilder.Build(SEND_RESOURCES)
				.AddParam("cid", cityId)
				.AddParam("uid", userId)
				.AddParam("rss", array));
		}
		#endregion
	}
}
