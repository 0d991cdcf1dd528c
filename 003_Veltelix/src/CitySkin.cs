using SimpleJson;
using Data;

public class CitySkin : BaseData
{
	public CitySkin(JSONNode data) : base(data) { }
}
