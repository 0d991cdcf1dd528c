/*
 * Builds checkpoints from the "pntp" array and indexes each one by its PointId, so a later
 * duplicate id replaces an earlier one. A missing array leaves the dictionary empty, and the
 * league type is read from "lidp".
 */
using System.Collections.Generic;
using Data;
using Server;
using SimpleJson;
using Braredex.Vikings.Server.API.Dictionary;


public class CompetitionAchievementsData : BaseData
{
	public readonly Dictionary<int, CompetitionCheckPoint> CheckPoints = new Dictionary<int, CompetitionCheckPoint>();

	public CompetitionAchievementsData(JSONNode data) : base(data)
	{
		var array = data["pntp"].AsArray;
		if (array != null)
		{
			foreach (JSONNode node in array)
			{
				var node2 = new CompetitionCheckPoint(node);
				CheckPoints[node2.PointId] = node2;
			}
		}
	}

	public CompetitionLeagueType LeagueType { get { return (CompetitionLeagueType)GetCachedInt("lidp"); } }
}
