/*
 * A timer record whose end moment is the server-time value "t". At construction and on each Update
 * it sets EndTime by adding the remaining server seconds to the local clock, and sets Time to the
 * span from ReceiveTime to EndTime. RemainingTime is worked out at most once per Unity frame and
 * never goes below zero.
 */
using UnityEngine;
using SimpleJson;
using System;

namespace Data
{
	public class SimpleTimerData : BaseData, ITimerData
	{
		private double _remainingTime;
		/// <summary>
		/// Starts at -1 so the first RemainingTime read always computes a value.
		/// </summary>
		private int _frame = -1;

		public SimpleTimerData(JSONNode data, DateTime receiveTime) : base(data)
		{
			ProcessTime(receiveTime);
		}

		public DateTime ReceiveTime
		{
			get;
			private set;
		}

		public DateTime EndTime
		{
			get;
			private set;
		}

		public bool Fired
		{
			get;
			set;
		}

		public double RemainingTime
		{
			get
			{
				if (_frame != UnityEngine.Time.frameCount)
				{
					_frame = UnityEngine.Time.frameCount;
					// Example: with end 1000 and server time 990 this gives 10; once the server
					// time passes 1000 it gives 0.
					_remainingTime = Math.Max(ServerEndTime - CoreBase.Game.ServerTime, 0d);
				}
				return _remainingTime;
			}
		}

		public double Time
		{
			get;
			private set;
		}

        protected virtual long ServerEndTime { get { return GetCachedLong("t"); } }

        protected virtual void ProcessTime(DateTime receiveTime)
		{
			ReceiveTime = receiveTime;
			EndTime = DateTime.Now.AddSeconds(ServerEndTime - CoreBase.Game.ServerTime);
			Time = (EndTime - ReceiveTime).TotalSeconds;
		}

		public override void Update(BaseData data)
		{
			base.Update(data);
			// Reuses the first ReceiveTime, so Time is still measured from the original receipt.
			ProcessTime(ReceiveTime);
		}
	}
}
