/*
 * Holds one competition pairing of two alliances. Rule values are parsed from the "sts" array, and
 * a later duplicate rule id overwrites an earlier one. Alliance ids and points each fall back to
 * the other side's key when their own key is absent.
 */
using SimpleJson;
using Server;
using Braredex.Vikings.Server.API.Dictionary;
using Data;

using System.Collections.Generic;


public class CompetitionAlliancesPair : BaseData
{
	public readonly Dictionary<CompetitionRuleType, double> RuleValues = new Dictionary<CompetitionRuleType, double>(EnumComparer.CompetitionRuleType);

	public CompetitionAlliancesPair(JSONNode data) : base(data)
	{
		var array = data["sts"].AsArray;
		if (array != null)
		{
			foreach (JSONNode node in array)
			{
				RuleValues[(CompetitionRuleType)node["rid"].AsInt] = node["v"].AsDouble;
			}
		}
	}

	public int AllianceId1 { get { 
			return _data.ContainsKey("aid1") ? GetCachedInt("aid1") : GetCachedInt("aid2");
		} }


	public double AlliancePoints1 { get {
			return _data.ContainsKey("a1p") ? GetCachedDouble("a1p") : GetCachedDouble("a2p");
		} }


	public int AllianceId2 { get {
			return _data.ContainsKey("aid2")?GetCachedInt("aid2"):GetCachedInt("aid1");
		} }

	public double AlliancePoints2 { get {
			return _data.ContainsKey("a2p") ? GetCachedDouble("a2p") : GetCachedDouble("a1p");
		} }

	/// <summary>
	/// Side 1 counts as self only when the user's alliance exists, has a nonzero id and equals
	/// AllianceId1; otherwise side 2 counts as self, including when the user has no alliance. For
	/// example, alliance 7 with aid1=7, a1p=120 and a2p=80 gives 120 here and 80 in EnemyPoints.
	/// </summary>
	public double SelfPoints { get { return CoreBase.Game.User.Alliance != null && CoreBase.Game.User.Alliance.Id != 0 && AllianceId1 == CoreBase.Game.User.Alliance.Id ? AlliancePoints1 : AlliancePoints2; } }
	public double EnemyPoints { get { return CoreBase.Game.User.Alliance != null && CoreBase.Game.User.Alliance.Id != 0 && AllianceId1 == CoreBase.Game.User.Alliance.Id ? AlliancePoints2 : AlliancePoints1; } }

	public bool HadFoundPair { get { return (AllianceId1 != 0 && AllianceId2 != 0); } }
}
