/*
 * Describes a timed shop proposal from the server: ids, type, money amounts, group and sort info,
 * start and end times, and presents. The constructor builds the title, description and banner
 * collections from the "ttl", "dsc" and "bnr" arrays; when an array is not available they stay
 * empty. The timing overrides make Time report the raw end time and TotalTime the span between
 * start and end. Proposal looks up the price of the matching bank product held by the user.
 */
using System;
using System.Collections.Generic;
using Data;
using Braredex.Vikings.Server.API.Dictionary;

public class ProposalData : TimerData
{
    private float _time;

    public readonly Dictionary<string, string> Titles = new Dictionary<string, string>();
    public readonly Dictionary<int, int> Descriptions = new Dictionary<int, int>();
    public readonly List<ProposalBannerData> Banners = new List<ProposalBannerData>();

    public bool IsValid = true;

    public ProposalData(SimpleJson.JSONNode data, DateTime receiveTime) : base(data, receiveTime)
    {
        SimpleJson.JSONArray ttl = GetJsonNode("ttl").AsArray;
        if (ttl != null)
        {
            for (int i = 0; i < ttl.Count; i++)
            {
                SimpleJson.JSONNode element = ttl[i];
                // Titles are keyed by the lowercased "l" value, so "EN" and "en" share one entry
                // and the later one wins.
                var l = element["l"].Value.ToLowerInvariant();
                Titles[l] = element["t"];
            }
        }

        SimpleJson.JSONArray dsc = GetJsonNode("dsc").AsArray;
        if (dsc != null)
        {
            for (int i = 0; i < dsc.Count; i++)
            {
                SimpleJson.JSONNode element = dsc[i];
                Descriptions[element["l"].AsInt] = element["t"].AsInt;
            }
        }

        SimpleJson.JSONArray bnr = GetJsonNode("bnr").AsArray;
        if (bnr != null)
        {
            for (int i = 0; i < bnr.Count; i++)
            {
                // Each banner is wrapped as ProposalBannerData, which builds its own title map.
                Banners.Add(new ProposalBannerData(bnr[i] as SimpleJson.JSONNode));
            }
        }
    }

    public int ProposalId
    {
        get { return GetCachedInt("ppi"); }
    }

    public int TimerId
    {
        get { return GetCachedInt("tim"); }
    }

    public string ProductId
    {
        get { return GetCachedString("pid"); }
    }
    
    public ProposalType Type
    {
        get { return (ProposalType)GetCachedInt("tid"); }
    }
    
    public ProposalIconId IconId
    {
        get { return (ProposalIconId)GetCachedInt("iid"); }
    }
    
    public float Money
    {
        get { return GetCachedFloat("m"); }
    }
    
    public float AdditionalMoney
    {
        get { return GetCachedFloat("am"); }
    }
    
    public float AdditionalPercentage
    {
        get { return GetCachedFloat("p"); }
    }
    
    public float AdditionalPercentageMoney
    {
        get { return GetCachedFloat("pg"); }
    }

    public float ProposalPrice
    {
        get { return GetCachedFloat("p"); }
    }

    // старый идентификатор товара
    public int    OldProductId        { get { return GetCachedInt("oid"); } }

    // порядок сортировки товара по отношении к конкретному типу товара ProposalType
    public int    SortId              { get { return GetCachedInt("sr"); } }

    // две перемеяные определяют, относяться ли товары к одной группе
    public bool   ContainsGroupId     { get { return Contains("gsr");    } }
    /// <summary>
    /// GroupId returns a number even when "gsr" is absent, so ContainsGroupId is what tells a real
    /// group from a missing one.
    /// </summary>
    public int    GroupId             { get { return GetCachedInt("gsr"); } }

    public string ImgUrl              { get { return GetCachedString("i"); } }

    // дата начала товара, в виде числа. для преобразования смотри свойство DateStart 
    public uint   InitialTime         { get { return GetCachedUInt("ds"); } }

    // преобразованная дата начала товара, чтобы можно было использовать в специальных методох C#     
    public DateTime DateStart
    {
        get { return Helper.UnixTimeToLocal(InitialTime); }
    }

    // дата окончания товара, в виде числа.
    public float  FinishTime          { get { return GetCachedFloat("de"); } }
    public ArrayData<PresentData> Presents   { get { return GetCached<ArrayData<PresentData>>("prs"); } }

    public override double Time { get { return _time; } }

    /// <summary>
    /// The difference is truncated to whole units: an end of 1000.5 and a start of 400 give 600.
    /// </summary>
    public override double TotalTime { get { return (int)(FinishTime - InitialTime); } }

    /// <summary>
    /// For example, Money 100 and AdditionalMoney 20 give 120.
    /// </summary>
    public float FullMoney { get { return Money + AdditionalMoney; } }

    protected override void ProcessTime(DateTime receiveTime)
    {
        // _time is set before base.ProcessTime runs, so anything the base reads through Time
        // during that call already sees the finish time.
        _time = FinishTime;
        base.ProcessTime(receiveTime);
    }

    public float Proposal
    {
        get
        {
            var bankList = CoreBase.Game.User.BankProduct;
            for (int i = 0; i < bankList.Count; i++)
            {
                var item = bankList[i];
                // Only the first product with the same ProductId is used.
                if (item.ProductId != ProductId)
                    continue;
                float proposal;
                // The price is parsed with en-US rules, so a dot is the decimal separator and
                // "4.99" becomes 4.99. A failed parse leaves 0, and having no matching product
                // also returns 0.
                float.TryParse(item.ProductPriceUsd, System.Globalization.NumberStyles.Any,
                    new System.Globalization.CultureInfo("en-US"), out proposal);
                return proposal;
            }
            return 0f;
        }
    }
}
