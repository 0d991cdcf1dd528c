/*
 * Banner of a bank proposal: an image URL from "i" and a Titles map built from the "ttl" array.
 * Titles is keyed by each entry's "l" with its "t" as the value, and later duplicates overwrite
 * earlier ones.
 */
using System.Collections.Generic;
using Server;

// ReSharper disable ArrangeAccessorOwnerBody
// ReSharper disable ArrangeStaticMemberQualifier

public class ProposalBannerData: Data.BaseData
{
    public readonly Dictionary<int, int> Titles = new Dictionary<int, int>();

    public ProposalBannerData(SimpleJson.JSONNode data) : base(data)
    {
        SimpleJson.JSONArray ttl = GetJsonNode("ttl").AsArray;
        if (ttl != null)
        {
            foreach (SimpleJson.JSONNode element in ttl)
            {
                Titles[element["l"].AsInt] = element["t"].AsInt;
            }
        }
    }

    public string ImgUrl { get { return GetCachedString("i"); } }

}
