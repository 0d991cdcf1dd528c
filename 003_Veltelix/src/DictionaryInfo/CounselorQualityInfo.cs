using SimpleJson;

namespace DictionaryInfo
{
	/// <summary>
	/// An entry of the "counselorQualities" section.
	/// </summary>
	public class CounselorQualityInfo
	{
		public CounselorQualityInfo(JSONNode data)
		{
			Id = data["_id"].AsInt;
		}

		public int Id { get; private set; }
	}
}
