/*
 * Reads a competition result carried in battle mail: presents, captions, place, points and image
 * URL, each fetched lazily from the JSON through the base cache.
 */
using Data;
using SimpleJson;

namespace Assets.Scripts.Data.Mail.Battle.SubData
{
  public class MessageCompetitionData : BaseData
  {
    public MessageCompetitionData(JSONNode data)
        : base(data)
    {


    }

    public ArrayData<PresentData> Presents { get { return GetCached<ArrayData<PresentData>>("prs"); } }

    public ArrayData<CaptionData> Caption { get { return GetCached<ArrayData<CaptionData>>("cap"); } }

    public int Place { get { return GetCachedInt("pl"); } }

    public int Points { get { return GetCachedInt("p"); } }

    public string ImageURL { get { return GetCachedString("url"); } }

    // Получить заголовок для текущего языка.
    public string GetCaption()
    {
      foreach (CaptionData caption in Caption.List)
      {
        if (caption.Language == LanguageInitializer.currentLang)
          return caption.Caption;
      }

      // When no caption matches the current language, the "@@" marker is returned rather than
      // null.
      return "@@";
    }
  }
}
