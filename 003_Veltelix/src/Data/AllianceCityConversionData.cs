using SimpleJson;

namespace Data
{
	public class AllianceCityConversionData : BaseData
	{
		public AllianceCityConversionData(JSONNode data) : base(data) { }
	}
}
