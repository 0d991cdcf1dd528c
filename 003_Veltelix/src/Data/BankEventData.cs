/*
 * Wraps the "bnk" array of a socket event as proposals, each stamped with the event's receive
 * time. Without the array the list stays empty.
 */
using System.Collections.Generic;
using Server;

namespace Data
{
    public class BankEventData
    {
        public readonly List<ProposalData> Proposals = new List<ProposalData>();

        public BankEventData(SocketEventData data)
        {
            SimpleJson.JSONArray bnk = data.GetArray("bnk");
            if (bnk == null)
            {
                return;
            }

            for (int i = 0; i < bnk.Count; i++)
            {
                Proposals.Add(new ProposalData(bnk[i], data.ReceiveTime));
            }
        }
    }
}
