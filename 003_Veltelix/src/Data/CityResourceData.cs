/*
 * A timed city resource whose stored amount is projected forward from the receive time at its
 * per-second Gain, capped at Capacity while it is producing. The constructor without a time uses
 * the current time as the receive time.
 */
using System;
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;

namespace Data
{
	public class CityResourceData : TimerData
	{
		private double? _value;

		public CityResourceData( JSONNode data ) : this(data, DateTime.Now) { }

		public CityResourceData( JSONNode data, DateTime receiveTime ) : base(data, receiveTime) { }

		public ResourceType Id { get { return (ResourceType)GetCachedInt("rid"); } }

		public AllianceResourceType AllianceResourceId { get { return (AllianceResourceType)GetCachedInt("rid"); } }

		public double Gain { get { return GetCachedDouble("g"); } }
		public double GainBase { get { return GetCachedDouble("t"); } }
		public double GainResearch { get { return GetCachedDouble("r"); } }
		public double GainBoost { get { return GetCachedDouble("b"); } }
		public double GainWild { get { return GetCachedDouble("w"); } }
		public double UnitsGain { get { return GetCachedDouble("u"); } }
		public long Capacity { get { return GetCachedLong("c"); } }

		/// <summary>
		/// Per-second rate times 3600, rounded; for example, 0.25 per second gives 900.
		/// </summary>
		public int GainHour { get { return (int) Math.Round(Gain * 3600); } }
		public int UnitsGainHour { get { return (int) Math.Round(UnitsGain * 3600); } }

		public double Value
		{
			// Read from "v" once and then kept; the setter changes only this kept value, not the
			// JSON.
			get { return _value ?? (_value = GetCachedDouble("v")).Value; }
			set { _value = value; }
		}

		/// <summary>
		/// Clears the kept value, then adds elapsed seconds times Gain, floors the result at zero
		/// and caps it at Capacity while Gain is positive. For example, value 100 with gain 0.5
		/// after 60 seconds gives 130. A stock already above capacity with positive gain is left as
		/// it is.
		/// </summary>
		protected override void ProcessTime( DateTime receiveTime )
		{
			base.ProcessTime(receiveTime);

			_value = null;

			if(Value > Capacity && Gain > 0) return;

			TimeSpan offset = DateTime.Now - ReceiveTime;
			Value = Math.Max(Value + offset.TotalSeconds * Gain, 0);

			if(Value > Capacity && Gain > 0) Value = Capacity;
		}
	}
}
