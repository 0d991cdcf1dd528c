/*
 * Holds one caption: the language code under "l" and its text under "t", both read through the
 * base cache.
 */
using SimpleJson;

namespace Assets.Scripts.Data.Mail.Battle.SubData
{
  public class CaptionData : global::Data.BaseData {
    public CaptionData(JSONNode data) : base(data) {
    }

    public string Language { get { return GetCachedString("l"); } }

    public string Caption { get { return GetCachedString("t"); } }
  }
}
