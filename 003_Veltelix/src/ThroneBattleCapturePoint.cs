using Data;
using SimpleJson;

/// <summary>
/// A point of the throne battle map ("x", "y"): whether it is captured ("cap"), by whom ("usr"),
/// and for how long it has been held ("cd" seconds, as of server time "cdu").
/// </summary>
public class ThroneBattleCapturePoint : BaseData
{
	public ThroneBattleCapturePoint(JSONNode data) : base(data) { }

	public int X { get { return GetCachedInt("x"); } }
	public int Y { get { return GetCachedInt("y"); } }
	public bool IsCaptured { get { return GetCachedBool("cap"); } }
	public UserData User { get { return GetCached<UserData>("usr"); } }
	public double CaptureDuration { get { return GetCachedDouble("cd"); } }
	public double LasCaptureDurationUpdate { get { return GetCachedDouble("cdu"); } }
}
