/*
 * Collects a city's resources from a socket event, keyed by type, and stamps each with the event's
 * receive time so its amount can be projected. Without an "rss" array the event body is read as
 * one resource; when a type repeats, the last one wins.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;
using Server;

namespace Data
{
	public class CityResourceEventData
	{
		public readonly Dictionary<ResourceType, CityResourceData> Resources = new Dictionary<ResourceType, CityResourceData>(EnumComparer.ResourceType);

		public int CityId { get; private set; }

		public CityResourceEventData(SocketEventData data)
		{
			CityId = data.GetInt("cid");
			JSONArray array = data.GetArray("rss");
			if (array == null)
			{
				var element = new CityResourceData(data.Data, data.ReceiveTime);

				Resources[element.Id] = element;
			}
			else
			{
				foreach (var element in array)
				{
					var resource = new CityResourceData(element, data.ReceiveTime);

					Resources[resource.Id] = resource;
				}
			}
		}
	}
}
