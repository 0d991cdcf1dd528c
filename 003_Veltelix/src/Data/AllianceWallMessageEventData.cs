/*
 * Turns the "wll" array of a socket event into AllianceWallMessageData items. When the array is
 * missing, List stays empty, which the wall panel treats as clearing all messages on an Add event.
 */
using System;
using System.Collections.Generic;

namespace Data {
  #region AllianceWallMessageData
  public class AllianceWallMessageEventData {
    public AllianceWallMessageEventData(Server.SocketEventData data) {
      List = new List<AllianceWallMessageData>();
      var array = data.GetArray("wll");
      if (array == null) {
        return;
      }

      foreach (var node in array) {
        List.Add(new AllianceWallMessageData(node));
      }
    }

    public List<AllianceWallMessageData> List { get; private set; }
  }
  #endregion
}
