/*
 * Wraps a competition member record and adds the alliance read from the "aln" key.
 */
using Server;
using SimpleJson;
using Braredex.Vikings.Server.API.Dictionary;
using Data;

public class AllianceCompetitionMemberData : CompetitionMemberData
{
	public AllianceCompetitionMemberData(JSONNode data) : base(data) { }

	public AllianceData Alliance { get { return GetCached<AllianceData>("aln"); } }
}
