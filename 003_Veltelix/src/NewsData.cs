/*
 * NewsData wraps one news item. Its caption and descriptions are arrays of per-language entries
 * with "l" and "t", and each getter returns the text for the current language or an empty string.
 * The read flag is copied at construction into a writable Readed property, so it can change
 * locally. CompareTo sorts newer items first. NewsStatusData keeps a local unread count, starting
 * from "nop", which ReadNew lowers without going below zero and ReadAll sets to zero.
 */
using System;
using SimpleJson;

public class NewsData : Data.BaseData, IComparable
{
    public NewsData(JSONNode data) : base(data)
    {
		// Copied once, so later changes to Readed do not touch the JSON.
		Readed = GetCachedBool("r");
	}

    public int Id { get { return GetCachedInt("nid"); } }

    public string ImageUrl { get { return GetCachedString("img"); } }

    public bool Readed { get; set; }

    public uint Date { get { return GetCachedUInt("d"); } }

    public string Caption
    {
        get
        {
            // The first entry whose language matches wins; when none matches, no other language is
            // tried.
            foreach (JSONNode child in _data["cap"].AsArray)
            {
                if(child["l"].Value.Equals(LanguageInitializer.currentLang))
                {
                    return child["t"].Value;
                }
            }
            return string.Empty;
        }
    }

    public string ShortDescription
    {
        get
        {
            foreach (JSONNode child in _data["sds"].AsArray)
            {
                if (child["l"].Value.Equals(LanguageInitializer.currentLang))
                {
                    return child["t"].Value;
                }
            }
            return string.Empty;
        }
    }

    public string FullDescription
    {
        get
        {
            foreach (JSONNode child in _data["des"].AsArray)
            {
                if (child["l"].Value.Equals(LanguageInitializer.currentLang))
                {
                    return child["t"].Value;
                }
            }
            return string.Empty;
        }
    }

    public int CompareTo(object obj)
    {
        // Compares the other item's Date with this one's, reversing the usual order: dates 5 and 9
        // sort as 9, then 5. A non-NewsData argument throws InvalidCastException.
        return ((NewsData)obj).Date.CompareTo(Date);
    }
}

public class NewsStatusData : Data.BaseData
{
    /// <summary>
    /// Read from "nop" at construction and then changed only locally.
    /// </summary>
    private int _notReadedCount;

    public NewsStatusData(JSONNode data) : base(data)
    {
        _notReadedCount = GetCachedInt("nop");
    }

    public int NotReadedCount { get { return _notReadedCount; } }
    public int NewsCount { get { return GetCachedInt("cnt"); } }

    public void ReadNew(int nid)
    {
        // Lowers the count by one, clamping at zero, so a count of 0 stays 0.
        _notReadedCount--;
        if(_notReadedCount < 0)
        {
            _notReadedCount = 0;
        }
    }

    public void ReadAll()
    {
        _notReadedCount = 0;
    }
}
