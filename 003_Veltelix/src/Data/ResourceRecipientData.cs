using SimpleJson;

namespace Data
{
	public class ResourceRecipientData : BaseData
	{
		public ResourceRecipientData(JSONNode data) : base(data) { }
	}
}
