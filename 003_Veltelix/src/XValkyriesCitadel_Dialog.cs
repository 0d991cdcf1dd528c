/*
 * Supplies the localized text for a troop-improvement research dialog. String properties look up a
 * single id in Language.listId on every read. JSONArray properties build a list from a
 * comma-separated id string through Language.AddRange on the first read, then return that same
 * instance. Nothing is shared between instances except the static Language tables, so each
 * instance caches its own arrays, and the properties can be read in any order.
 */
using UnityEngine;
using SimpleJson;

public class XValkyriesCitadel_Dialog
{
    /// <summary>
    /// These are the backing fields for the lazily built arrays. A null field means the array is
    /// not built yet. A built array is returned by reference, so anything a caller adds to or
    /// removes from it stays in the cache.
    /// </summary>
    SimpleJson.JSONArray _CostImprovement_Level;
    SimpleJson.JSONArray _ResearchClassDescription;
    SimpleJson.JSONArray _ResearchClassName;
    SimpleJson.JSONArray _Researches_Description;
    SimpleJson.JSONArray _Researches_Description_Short;
    SimpleJson.JSONArray _Researches_Name;
    SimpleJson.JSONArray _TroopType;
    public string CostImprovement
    {
        get{
            // The id is looked up again on every read, so the text follows whatever
            // Language.listId holds at call time. The array properties, by contrast, keep their
            // first result.
            return (string)(Language.listId["id17384"]);
        }
    }

    public SimpleJson.JSONArray CostImprovement_Level
    {
        get{
            // This null check is the only cache test. Once built, the array is never rebuilt on
            // this instance, even if Language's tables change later.
            if(_CostImprovement_Level != null) {
                return _CostImprovement_Level;
            }
            _CostImprovement_Level = new SimpleJson.JSONArray();
            // The id string holds seven ids. The lists for ResearchClassName,
            // ResearchClassDescription and TroopType also hold seven ids each.
            Language.AddRange(_CostImprovement_Level, "id17385,id17386,id17387,id17388,id17389,id17390,id17391");
            return _CostImprovement_Level;
        }
    }

    public string CostUpAllTypesTroopsSameButAfterWillIncrease
    {
        get{
            return (string)(Language.listId["id17519"]);
        }
    }

    public string DescriptionCostImprovement
    {
        get{
            return (string)(Language.listId["id17392"]);
        }
    }

    public string DescriptionCostImprovement_Text1
    {
        get{
            return (string)(Language.listId["id17472"]);
        }
    }

    public string DescriptionCostImprovement_Text2
    {
        get{
            return (string)(Language.listId["id17473"]);
        }
    }

    public string DescriptionCostImprovement_Text3
    {
        get{
            // Text1 to Text3 read the consecutive ids 17472 to 17474.
            return (string)(Language.listId["id17474"]);
        }
    }

    public string DescriptionCostImprovement_Text4
    {
        get{
            // Text4 reads id17538, which lies outside the 17472 to 17474 run used by Text1 to
            // Text3.
            return (string)(Language.listId["id17538"]);
        }
    }

    public string HelpClan_ImprovedKnowledge
    {
        get{
            return (string)(Language.listId["id17468"]);
        }
    }

    public string HelpClan_ImprovedTroops
    {
        get{
            return (string)(Language.listId["id17467"]);
        }
    }

    public string ImproveCharacteristicsVariousTypesTroopsBoldlyEngageBattle
    {
        get{
            return (string)(Language.listId["id17533"]);
        }
    }

    public string ImprovingTypeTroopsToLevel
    {
        get{
            return (string)(Language.listId["id17375"]);
        }
    }

    public string RequirementsImprovingTroops
    {
        get{
            return (string)(Language.listId["id17531"]);
        }
    }

    public SimpleJson.JSONArray ResearchClassDescription
    {
        get{
            if(_ResearchClassDescription != null) {
                return _ResearchClassDescription;
            }
            _ResearchClassDescription = new SimpleJson.JSONArray();
            // This list holds seven ids in one ascending run, 17367 to 17373. It ends just before
            // ResearchClassName's run begins.
            Language.AddRange(_ResearchClassDescription, "id17367,id17368,id17369,id17370,id17371,id17372,id17373");
            return _ResearchClassDescription;
        }
    }

    public SimpleJson.JSONArray ResearchClassName
    {
        get{
            if(_ResearchClassName != null) {
                return _ResearchClassName;
            }
            _ResearchClassName = new SimpleJson.JSONArray();
            // This list holds seven ids, 17360 to 17366, the same count as
            // ResearchClassDescription and TroopType.
            Language.AddRange(_ResearchClassName, "id17360,id17361,id17362,id17363,id17364,id17365,id17366");
            return _ResearchClassName;
        }
    }

    public SimpleJson.JSONArray Researches_Description
    {
        get{
            if(_Researches_Description != null) {
                return _Researches_Description;
            }
            _Researches_Description = new SimpleJson.JSONArray();
            // This list holds 73 ids in two ascending runs: 37 ids from 17430 to 17466, then 36
            // ids from 18133 to 18168. Researches_Name and Researches_Description_Short also pass
            // 73 ids each.
            Language.AddRange(_Researches_Description, "id17430,id17431,id17432,id17433,id17434,id17435,id17436,id17437,id17438,id17439,id17440,id17441,id17442,id17443,id17444,id17445,id17446,id17447,id17448,id17449,id17450,id17451,id17452,id17453,id17454,id17455,id17456,id17457,id17458,id17459,id17460,id17461,id17462,id17463,id17464,id17465,id17466,id18133,id18134,id18135,id18136,id18137,id18138,id18139,id18140,id18141,id18142,id18143,id18144,id18145,id18146,id18147,id18148,id18149,id18150,id18151,id18152,id18153,id18154,id18155,id18156,id18157,id18158,id18159,id18160,id18161,id18162,id18163,id18164,id18165,id18166,id18167,id18168");
            return _Researches_Description;
        }
    }

    public SimpleJson.JSONArray Researches_Description_Short
    {
        get{
            if(_Researches_Description_Short != null) {
                return _Researches_Description_Short;
            }
            _Researches_Description_Short = new SimpleJson.JSONArray();
            // The ids here do not form one contiguous run. Five ids (17476 to 17480) are followed
            // by a gap, then 32 ids (17487 to 17518), then 36 ids (18096 to 18131), for 73 in
            // total.
            Language.AddRange(_Researches_Description_Short, "id17476,id17477,id17478,id17479,id17480,id17487,id17488,id17489,id17490,id17491,id17492,id17493,id17494,id17495,id17496,id17497,id17498,id17499,id17500,id17501,id17502,id17503,id17504,id17505,id17506,id17507,id17508,id17509,id17510,id17511,id17512,id17513,id17514,id17515,id17516,id17517,id17518,id18096,id18097,id18098,id18099,id18100,id18101,id18102,id18103,id18104,id18105,id18106,id18107,id18108,id18109,id18110,id18111,id18112,id18113,id18114,id18115,id18116,id18117,id18118,id18119,id18120,id18121,id18122,id18123,id18124,id18125,id18126,id18127,id18128,id18129,id18130,id18131");
            return _Researches_Description_Short;
        }
    }

    public SimpleJson.JSONArray Researches_Name
    {
        get{
            if(_Researches_Name != null) {
                return _Researches_Name;
            }
            _Researches_Name = new SimpleJson.JSONArray();
            // This list holds 73 ids, split 37 then 36 the same way as Researches_Description:
            // 17393 to 17429, then 18059 to 18094.
            Language.AddRange(_Researches_Name, "id17393,id17394,id17395,id17396,id17397,id17398,id17399,id17400,id17401,id17402,id17403,id17404,id17405,id17406,id17407,id17408,id17409,id17410,id17411,id17412,id17413,id17414,id17415,id17416,id17417,id17418,id17419,id17420,id17421,id17422,id17423,id17424,id17425,id17426,id17427,id17428,id17429,id18059,id18060,id18061,id18062,id18063,id18064,id18065,id18066,id18067,id18068,id18069,id18070,id18071,id18072,id18073,id18074,id18075,id18076,id18077,id18078,id18079,id18080,id18081,id18082,id18083,id18084,id18085,id18086,id18087,id18088,id18089,id18090,id18091,id18092,id18093,id18094");
            return _Researches_Name;
        }
    }

    public string Tab_ImprovedTroops
    {
        get{
            return (string)(Language.listId["id17374"]);
        }
    }

    public string ThisTypeTroopsImprovedMaximum
    {
        get{
            return (string)(Language.listId["id17383"]);
        }
    }

    public SimpleJson.JSONArray TroopType
    {
        get{
            if(_TroopType != null) {
                return _TroopType;
            }
            _TroopType = new SimpleJson.JSONArray();
            // This list holds seven ids, 17376 to 17382. They sit just after Tab_Improved Troops'
            // id17374 and id17375.
            Language.AddRange(_TroopType, "id17376,id17377,id17378,id17379,id17380,id17381,id17382");
            return _TroopType;
        }
    }

    public string TypeTroopsMaximallyImproved
    {
        get{
            return (string)(Language.listId["id17520"]);
        }
    }

    public string Upgrades_NofN
    {
        get{
            // Upgrades_NofN reads a single id like the other text properties. The string is
            // returned as stored, and no values are inserted into it here.
            return (string)(Language.listId["id17536"]);
        }
    }

    public string YouAreAlreadyUpgradingWarriors
    {
        get{
            return (string)(Language.listId["id17534"]);
        }
    }
}
