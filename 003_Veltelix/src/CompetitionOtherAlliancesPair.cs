using Data;
using SimpleJson;

/// <summary>
/// A pair of other alliances fighting in the same competition, with both alliances ("aln1",
/// "aln2").
/// </summary>
public class CompetitionOtherAlliancesPair : CompetitionAlliancesPair
{
	public CompetitionOtherAlliancesPair(JSONNode data) : base(data) { }

	public AllianceData Alliance1 { get { return GetCached<AllianceData>("aln1"); } }
	public AllianceData Alliance2 { get { return GetCached<AllianceData>("aln2"); } }
}
