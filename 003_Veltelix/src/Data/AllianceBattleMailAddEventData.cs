using System.Collections.Generic;

namespace Data {
  #region AllianceBattleMailAddEventData
  public class AllianceBattleMailAddEventData {
    public AllianceBattleMailAddEventData(Braredex.Type.MailsInfo data) {
      List = new List<ReportMailData>(data.Mails.Count);
      for (int i = 0; i < data.Mails.Count; i++) {
        // Only alliance battle reports are kept. Any other report type is logged and dropped, so
        // List can be shorter than data.Mails.
        if (data.Mails[i].Type == Braredex.Type.ReportType.AllianceBattle) {
          List.Add(new ReportMailData(data.Mails[i]));
        } else {
          MyDebug.LogError("AllianceBattleMailAddEventData: попытка поместить не AllianceBattle письмо в AllianceBattleList: " + data.Mails[i].Type);
        }
      }
    }

    public List<ReportMailData> List { get; private set; }
  }
  #endregion
}
