using SimpleJson;
using Data;

public class AllianceSearchFilter : BaseData
{
	public AllianceSearchFilter(JSONNode data) : base(data) { }
}
