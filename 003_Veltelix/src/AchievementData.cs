using Data;
using SimpleJson;

/// <summary>
/// An achievement update from the server.
/// </summary>
public class AchievementData : BaseData
{
	public AchievementData(JSONNode data) : base(data) { }
}
