using SimpleJson;
using Data;

public class AceData : BaseData
{
	public AceData(JSONNode data) : base(data) { }
}
