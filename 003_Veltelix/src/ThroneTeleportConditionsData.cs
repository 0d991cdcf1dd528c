using SimpleJson;
using Data;

public class ThroneTeleportConditionsData : BaseData
{
	public ThroneTeleportConditionsData(JSONNode data) : base(data) { }
}
