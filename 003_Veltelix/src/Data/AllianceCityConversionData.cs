using System;
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;

namespace Data
{
	/// <summary>
	/// A conversion of resources into an alliance resource ("rid") running in the alliance city,
	/// with its queue key ("ckk") and countdown.
	/// </summary>
	public class AllianceCityConversionData : TimerData
	{
		public AllianceCityConversionData(JSONNode data, DateTime receiveTime) : base(data, receiveTime) { }

		public AllianceResourceType ResultResourceType { get { return (AllianceResourceType)GetCachedInt("rid"); } }
		public override string TimerKey { get { return GetCachedString("ckk"); } }
	}
}
