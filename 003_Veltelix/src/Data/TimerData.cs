/*
 * Turns a server timer snapshot into local wall-clock times. At construction, and whenever an
 * update carries "t" or "s", ProcessTime subtracts the seconds that have passed since the message
 * was received from the server's remaining time. It then sets EndTime from that result and derives
 * StartTime by stepping back TotalTime. RemainingTime recomputes from EndTime at most once per
 * Unity frame and never returns less than zero.
 */
using System;
using SimpleJson;
using UnityEngine;

namespace Data {
    public class TimerData : BaseData, ITimerData {
        public DateTime StartTime = DateTime.Now;
        public DateTime EndTime = DateTime.Now;
        private double _remainingTime;
        private int _frame = -1;
        private const float FreeAccelerateDisableSeconds = 5f;

        public TimerData(JSONNode data, DateTime receiveTime) : base(data) {
            ProcessTime(receiveTime);
        }

        public virtual string TimerKey {
            get { return "0"; }
        }

        public virtual int CityId { get; set; }

        public virtual double Time {
            get { return GetCachedDouble("t"); }
        }

        public virtual double TotalTime {
            get { return GetCachedDouble("s"); }
        }

        public bool Fired { get; set; }

        public double RemainingTime {
            get {
                // Caching by frameCount keeps every read within one frame consistent. ProcessTime
                // resets _frame to -1 so the next read recomputes.
                if (_frame != UnityEngine.Time.frameCount) {
                    _frame = UnityEngine.Time.frameCount;
                    _remainingTime = (EndTime - DateTime.Now).TotalSeconds;
                }
                return _remainingTime > 0 ? _remainingTime : 0;
            }
        }

        public DateTime ReceiveTime { get; private set; }

        public override void Update(BaseData data) {
            base.Update(data);

            if (!ContainsTime(data))
                return;

            var timerData = data as TimerData;
            // A plain BaseData update carries no receive time, so the current time is used and the
            // elapsed delay is close to zero.
            ProcessTime(timerData != null ?  timerData.ReceiveTime : DateTime.Now);
        }

        protected virtual bool ContainsTime(BaseData data) {
            return data.Contains("t") || data.Contains("s");
        }

        protected virtual void ProcessTime(DateTime receiveTime) {
            Fired = false;
            _frame = -1;
            ReceiveTime = receiveTime;

            var delta = (DateTime.Now - ReceiveTime);
            // Example: Time 60 received 2 seconds ago gives 58, so EndTime becomes now plus 58
            // seconds.
            var remainingTime = Time - delta.TotalSeconds;

            if (remainingTime < 0)
                remainingTime = Math.Max(remainingTime, -(DateTime.Now.Ticks / TimeSpan.TicksPerSecond));

            EndTime = DateTime.Now.AddSeconds(remainingTime);
            StartTime = EndTime.AddSeconds(-TotalTime);
        }

        public bool FreeAccelerateDisabled() {
            // True once fewer than five seconds remain, including finished timers whose remaining
            // time reads as zero.
            return RemainingTime < FreeAccelerateDisableSeconds;
        }
    }
}
