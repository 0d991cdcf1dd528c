/*
 * Level of a map location that, after the shared level fields, reads mining speed, restore time
 * and capacity as floats.
 */
using Braredex.Vikings.Server.API.Dictionary;

namespace DictionaryInfo
{
	public class LocationLevel : Level
	{
		public LocationLevel(SimpleJson.JSONNode data) : base(data)
		{
			MiningSpeed = data["miningSpeed"].AsFloat;
			RestoreLocationTime = data["restoreLocationTime"].AsFloat;

			Capacity = data["capacity"].AsFloat;
		}

		public float Capacity { get; private set; }

		public float RestoreLocationTime { get; private set; }

		public float MiningSpeed { get; private set; }
	}
}
