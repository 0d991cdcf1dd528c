/*
 * Reads a resource type, amount and added flag for an animated resource change; setting Value
 * writes the amount back into the JSON as a string.
 */
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;

namespace Data
{
	public class CityResourceAnimatedData : BaseData
	{
		public CityResourceAnimatedData( JSONNode data ) : base(data) { }

		public ResourceType Id { get { return (ResourceType)GetCachedInt("rid"); } }
		public double Value { get { return GetCachedDouble("v"); } set { SetCached("v", value); } }
		public bool IsAdded { get { return GetCachedBool("a"); } }
	}
}
