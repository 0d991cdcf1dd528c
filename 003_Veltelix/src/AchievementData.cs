using SimpleJson;
using Data;

public class AchievementData : BaseData
{
	public AchievementData(JSONNode data) : base(data) { }
}
