/*
 * Reads a competition result message: presents and leader presents, localized captions, place,
 * checkpoint id, points and an image URL. GetCaption picks the caption for the current game
 * language.
 */
using Data;
using SimpleJson;
using System;

public class MessageCompetitionData : BaseData
{
    public MessageCompetitionData(JSONNode data)
        : base(data) { }

    public ArrayData<PresentData> Presents
    {
        get { return GetCached<ArrayData<PresentData>>("prs"); }
    }

    public ArrayData<PresentData> LeaderPresents
    {
        get { return GetCached<ArrayData<PresentData>>("lprs"); }
    }

    public ArrayData<CaptionData> Caption
    {
        get { return GetCached<ArrayData<CaptionData>>("cap"); }
    }

    public int Place
    {
        get { return GetCachedInt("pl"); }
    }

    public int CheckPointId
    {
        get { return GetCachedInt("pid"); }
    }

    public double Points
    {
        get { return GetCachedDouble("pnt"); }
    }

    public string ImageURL
    {
        get { return GetCachedString("url"); }
    }

    public string GetCaption()
    {
        // No captions gives an empty string, not null.
        if (Caption.Count == 0)
        {
            return String.Empty;
        }
        foreach (CaptionData c in Caption.List)
        {
            // Takes the first caption whose language code equals LanguageInitializer.currentLang.
            if (c.Language == LanguageInitializer.currentLang)
            {
                return c.Caption;
            }
        }
        // No caption in the current language gives an empty string, with no fallback to another
        // language.
        return String.Empty;

    }
}
