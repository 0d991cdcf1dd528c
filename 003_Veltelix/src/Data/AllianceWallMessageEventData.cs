using System;
using System.Collections.Generic;

namespace Data {
  #region AllianceWallMessageData
  /// <summary>
  /// Wraps a server wall event. Every message in it is converted, and nothing is filtered by
  /// alliance here; the panel does that.
  /// </summary>
  public class AllianceWallMessageEventData {
    public AllianceWallMessageEventData(Braredex.Type.WallMessageEventData data) {
      List = new List<AllianceWallMessageData>(data.List.Count);

      for (int i = 0; i < data.List.Count; i++) {
        List.Add(new AllianceWallMessageData(data.List[i]));
      }
    }

    public List<AllianceWallMessageData> List { get; private set; }
  }
  #endregion
}
