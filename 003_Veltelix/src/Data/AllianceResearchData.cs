using System;
using DictionaryInfo;
using SimpleJson;

namespace Data
{
	/// <summary>
	/// A research of the alliance in the alliance city's queue; its type is read as an
	/// AllianceResearchType and looked up among the alliance researches.
	/// </summary>
	public class AllianceResearchData : ResearchData
	{
		public AllianceResearchData(JSONNode data, DateTime receiveTime) : base(data, receiveTime) { }

		public override bool IsAllianceResearch { get { return true; } }

		public override Research Research
		{
			get
			{
				Research research;
				return CoreBase.Game.Dictionary.AllianceResearches.TryGetValue(AllianceResearchType, out research) ? research : null;
			}
		}
	}
}
