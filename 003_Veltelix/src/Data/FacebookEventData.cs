using SimpleJson;

namespace Data
{
	public class FacebookEventData : BaseData
	{
		public FacebookEventData(JSONNode data) : base(data) { }
	}
}
