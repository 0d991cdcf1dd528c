using System;
using Data;
using SimpleJson;

/// <summary>
/// A player's ace in one city ("aid", "cid"), its level and whether it is active, and, while it is
/// being upgraded, the queue key ("pid", the key the upgrade requests send) and the countdown.
/// </summary>
public class AceData : TimerData
{
	public AceData(JSONNode data) : this(data, DateTime.Now) { }

	public AceData(JSONNode data, DateTime receiveTime) : base(data, receiveTime) { }

	public int Id { get { return GetCachedInt("aid"); } }
	public int Level { get { return GetCachedInt("l"); } }
	public bool IsActive { get { return GetCachedBool("a"); } }
	public string QueueKey { get { return GetCachedString("pid"); } }
	public override int CityId { get { return GetCachedInt("cid"); } }
	public override string TimerKey { get { return QueueKey; } }
}
