using SimpleJson;
using Data;

public class ThroneBattlePresentDescriptionData : BaseData
{
	public ThroneBattlePresentDescriptionData(JSONNode data) : base(data) { }
}
