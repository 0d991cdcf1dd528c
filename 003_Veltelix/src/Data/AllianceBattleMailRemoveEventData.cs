/*
 * Parses removals the same way as additions: nodes of the "bat" array become ReportMailData with
 * flag true, and the mail list uses their keys to drop items. A missing array leaves List empty.
 */
using System;
using System.Collections.Generic;

namespace Data {
  #region AllianceBattleMailRemoveEventData
  public class AllianceBattleMailRemoveEventData {
    public AllianceBattleMailRemoveEventData(Server.SocketEventData data) {
      List = new List<ReportMailData>();
      var mails = data.GetArray("bat");
      if (mails == null) {
        return;
      }
      foreach (var node in mails) {
        List.Add(new ReportMailData(node, true));
      }
    }

    public List<ReportMailData> List { get; private set; }
  }
  #endregion
}
