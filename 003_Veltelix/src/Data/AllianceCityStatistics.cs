using SimpleJson;

namespace Data
{
	/// <summary>
	/// The statistics of the alliance city, as the server sends them; the screens group them by
	/// period and by kind of power.
	/// </summary>
	public class AllianceCityStatistics : BaseData
	{
		public AllianceCityStatistics(JSONNode data) : base(data) { }

		public enum PeriodType
		{
		}

		public enum PowerType
		{
		}
	}
}
