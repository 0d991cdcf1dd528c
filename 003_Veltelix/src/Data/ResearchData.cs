/*
 * ResearchData is a timer record for one research level. It reads "rid" both as a ResearchType and
 * as an AllianceResearchType, and its timer key is the queue key "ekk". Research looks up the
 * dictionary entry for Type and returns null when there is none. ResearchEventData builds one
 * ResearchData per element of "rsc" or "rsq", all sharing the event's receive time.
 */
using Braredex.Vikings.Server.API.Dictionary;
using Server;
using SimpleJson;
using System;
using System.Collections.Generic;
using DictionaryInfo;

namespace Data
{
    public class ResearchData : TimerData
    {
        public ResearchData(JSONNode data, DateTime receiveTime) : base(data, receiveTime) { }

        public ResearchType Type { get { return (ResearchType)GetCachedInt("rid"); } }
        public int Level { get { return GetCachedInt("l"); } }
        public virtual bool IsAllianceResearch { get; private set; }
        public AllianceResearchType AllianceResearchType { get { return (AllianceResearchType)GetCachedInt("rid"); } }
        public string QueueKey { get { return GetCachedString("ekk"); } }
        public override string TimerKey { get { return QueueKey; } }

        public virtual Research Research
        {
            get { return CoreBase.Game.Dictionary.Research.ContainsKey(Type) ? CoreBase.Game.Dictionary.Research[Type] : null; }
        }
    }

    public class ResearchEventData
    {
        public List<ResearchData> List = new List<ResearchData>();

        public ResearchEventData(SocketEventData data) {
			JSONArray arr = null;
			if (data.Data.ContainsKey("rsc"))
			{
				arr = data.Data["rsc"].AsArray;
			}
			// When both keys are present, "rsq" is read second and replaces "rsc".
			if (data.Data.ContainsKey("rsq"))
			{
				arr = data.Data["rsq"].AsArray;
			}

			// With neither key, List stays empty.
			if (arr == null)
			{
				return;
			}

			foreach (JSONNode r in arr)
			{
				List.Add(new ResearchData(r, data.ReceiveTime));
            }
        }
    }
}
