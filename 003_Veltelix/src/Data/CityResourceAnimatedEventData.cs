/*
 * Collects a city's animated resource changes from a socket event, keyed by resource type. Without
 * an "rss" array, the event's own data is read as a single entry. Otherwise each element is added,
 * and a later element of the same type replaces an earlier one.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;
using Server;
using SimpleJson;

namespace Data
{
	public class CityResourceAnimatedEventData
	{
		public readonly Dictionary<ResourceType, CityResourceAnimatedData> Resources = new Dictionary<ResourceType, CityResourceAnimatedData>(EnumComparer.ResourceType);

		public int CityId { get; private set; }

		public CityResourceAnimatedEventData( SocketEventData data )
		{
			CityId = data.GetInt("cid");
			JSONArray array = data.GetArray("rss");
			if(array == null)
			{
				var element = new CityResourceAnimatedData(data.Data);

				Resources[element.Id] = element;
			}
			else
			{
				foreach(var element in array)
				{
					var resource = new CityResourceAnimatedData(element);

					Resources[resource.Id] = resource;
				}
			}
		}
	}
}
