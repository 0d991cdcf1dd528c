using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;

namespace Data
{
	/// <summary>
	/// A kingdom's points in each stage of a kingdom competition: entries of a stage ("sid"), its
	/// points ("p") and the points per rule ("sts": "rid", "v"). A stage that is not listed has 0.
	/// </summary>
	public class CompetitionKingdomsStagePointsData : BaseData
	{
		private readonly Dictionary<int, double> _points = new Dictionary<int, double>();
		private readonly Dictionary<int, Dictionary<CompetitionRuleType, double>> _rulePoints = new Dictionary<int, Dictionary<CompetitionRuleType, double>>();

		public CompetitionKingdomsStagePointsData(JSONNode data) : base(data)
		{
			var array = data.AsArray;
			if (array == null) {
				return;
			}

			foreach (JSONNode stage in array) {
				int stageId = stage["sid"].AsInt;
				_points[stageId] = stage["p"].AsDouble;

				var rules = new Dictionary<CompetitionRuleType, double>(EnumComparer.CompetitionRuleType);
				var values = stage["sts"].AsArray;
				if (values != null) {
					foreach (JSONNode value in values) {
						rules[(CompetitionRuleType)value["rid"].AsInt] = value["v"].AsDouble;
					}
				}
				_rulePoints[stageId] = rules;
			}
		}

		public double GetPoints(int stageId)
		{
			double points;
			return _points.TryGetValue(stageId, out points) ? points : 0;
		}

		public double GetRulePointValue(int stageId, CompetitionRuleType rule)
		{
			Dictionary<CompetitionRuleType, double> rules;
			double points;
			return _rulePoints.TryGetValue(stageId, out rules) && rules.TryGetValue(rule, out points) ? points : 0;
		}
	}
}
