using SimpleJson;

namespace DictionaryInfo
{
	/// <summary>
	/// An entry of the "common"."city" section.
	/// </summary>
	public class City
	{
		public City(JSONNode data)
		{
			Id = data["id"].AsInt;
		}

		public int Id { get; private set; }
	}
}
