using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;

namespace DictionaryInfo
{
	/// <summary>
	/// One entry of the "commons" section: a game constant and its value.
	/// </summary>
	public class CommonConstantItem
	{
		public CommonConstantItem(JSONNode data)
		{
			Key = (CommonConstants)data["key"].AsInt;
			Value = data["value"].AsFloat;
		}

		public CommonConstants Key { get; private set; }

		public float Value { get; private set; }
	}
}
