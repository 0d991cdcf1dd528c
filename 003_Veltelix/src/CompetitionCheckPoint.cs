/*
 * One competition checkpoint: its id from "pid", a long value from "v", and its presents from
 * "prs".
 */
using SimpleJson;
using Server;
using Data;
using Braredex.Vikings.Server.API.Dictionary;

public class CompetitionCheckPoint : BaseData
{
	public CompetitionCheckPoint(JSONNode data) : base(data) { }

	public int PointId { get { return GetCachedInt("pid"); } }
	public long Value { get { return GetCachedLong("v"); } }

	public Data.ArrayData<PresentData> Presents { get { return GetCached<ArrayData<PresentData>>("prs"); } }
}
