/*
 * Exposes boost screen text from the shared Language table in two ways. Single strings are read
 * from Language.listId by a fixed key on every access and cast to string, and nothing is kept.
 * Five lists are built as JSONArray values. On its first read, a list property creates the array,
 * stores it in its private field, passes it with a comma-separated key string to Language.AddRange
 * and returns it. Every later read returns that same stored array. Nothing here fills
 * Language.listId, so its contents at the time of the read decide each result.
 */
using SimpleJson;

public class XBoosts
{
    /// <summary>
    /// The key string holds 8 keys, the same count as CitySkins_Name. The array is kept after the
    /// first read, so a change to the language table made later is not seen through this property,
    /// while the plain string properties below would see it.
    /// </summary>
    public JSONArray ActiveBoostsCitySkins
    {
        get
        {
            // A non-null field means an earlier read already built the array, so Language.AddRange
            // is reached at most once per instance for this list while the field stays set.
            if (_ActiveBoostsCitySkins != null)
            {
                return _ActiveBoostsCitySkins;
            }

            // The field is set before Language.AddRange runs. If that call throws, later reads see
            // a non-null field and return the array in whatever state the call left it.
            _ActiveBoostsCitySkins = new JSONArray();
            Language.AddRange(_ActiveBoostsCitySkins, "id11488,id11489,id11490,id11491,id11492,id11493,id11494,id17124");
            return _ActiveBoostsCitySkins;
        }
    }

    /// <summary>
    /// The key string has 177 keys, the same count as BoostsDescription and BoostsName. The keys
    /// come in consecutive runs with gaps, for example id979 to id989 and then id1922, so a key's
    /// place in the string, not its number, sets its place in the sequence passed on.
    /// </summary>
    public JSONArray ActiveBoostsDescription
    {
        get
        {
            if (_ActiveBoostsDescription != null)
            {
                return _ActiveBoostsDescription;
            }

            _ActiveBoostsDescription = new JSONArray();
            Language.AddRange(_ActiveBoostsDescription, "id979,id980,id981,id982,id983,id984,id985,id986,id987,id988,id989,id1922,id3139,id5610,id5611,id5612,id5613,id5614,id5615,id5616,id5617,id5618,id5619,id5620,id5621,id5622,id5623,id5624,id5625,id5626,id5627,id5628,id5629,id5630,id5631,id5632,id5633,id8136,id8137,id8138,id8139,id8140,id8141,id8142,id8143,id8144,id8145,id8146,id8147,id8148,id8149,id8150,id8151,id11433,id11434,id11458,id11459,id11460,id11461,id11462,id11463,id11464,id11465,id11466,id11476,id11477,id12817,id12818,id12819,id12820,id12821,id12822,id12823,id12824,id12825,id12826,id12827,id12828,id12829,id12830,id12831,id12832,id12833,id13229,id13230,id13231,id13232,id13233,id13234,id13235,id13236,id13237,id13238,id13239,id13240,id13241,id13242,id13243,id13244,id13659,id13660,id13661,id13662,id13711,id14754,id14755,id14756,id14757,id14758,id14759,id14760,id14761,id14776,id15569,id15570,id15571,id15572,id15573,id15574,id15575,id15576,id15577,id15578,id15579,id15580,id15581,id15582,id15583,id15584,id15585,id15586,id15587,id15588,id15589,id16012,id16015,id16079,id16080,id16081,id16082,id16083,id16084,id16085,id16086,id16087,id16088,id16089,id16090,id16091,id16092,id16093,id16094,id16095,id16096,id16097,id16098,id16099,id16100,id16101,id16102,id16103,id16104,id16105,id16106,id16107,id16108,id16109,id16110,id16111,id16112,id16113,id16114,id16115,id17525,id17659,id17660,id17661");
            return _ActiveBoostsDescription;
        }
    }

    /// <summary>
    /// The string properties cache nothing. Each read indexes Language.listId again and casts the
    /// value, so a null entry comes back as null and an entry of any type other than string makes
    /// the cast throw InvalidCastException.
    /// </summary>
    public string BoostIsActivated
    {
        get { return (string) Language.listId["id1202"]; }
    }

    /// <summary>
    /// 177 keys, like the other two boost lists, built and cached the same way as
    /// ActiveBoostsCitySkins.
    /// </summary>
    public JSONArray BoostsDescription
    {
        get
        {
            if (_BoostsDescription != null)
            {
                return _BoostsDescription;
            }

            _BoostsDescription = new JSONArray();
            Language.AddRange(_BoostsDescription, "id844,id845,id846,id847,id848,id849,id850,id851,id852,id853,id854,id1923,id3140,id5634,id5635,id5636,id5637,id5638,id5639,id5640,id5641,id5642,id5643,id5644,id5645,id5646,id5647,id5648,id5649,id5650,id5651,id5652,id5653,id5654,id5655,id5656,id5657,id6419,id6420,id6421,id6422,id6423,id6424,id6425,id6426,id6427,id6428,id6429,id6430,id6431,id6432,id6433,id8119,id11430,id11431,id11449,id11450,id11451,id11452,id11453,id11454,id11455,id11456,id11457,id11480,id11481,id12834,id12835,id12836,id12837,id12838,id12839,id12840,id12841,id12842,id12843,id12844,id12845,id12846,id12847,id12848,id12849,id12850,id13213,id13214,id13215,id13216,id13217,id13218,id13219,id13220,id13221,id13222,id13223,id13224,id13225,id13226,id13227,id13228,id13655,id13656,id13657,id13658,id13710,id14746,id14747,id14748,id14749,id14750,id14751,id14752,id14753,id14775,id15548,id15549,id15550,id15551,id15552,id15553,id15554,id15555,id15556,id15557,id15558,id15559,id15560,id15561,id15562,id15563,id15564,id15565,id15566,id15567,id15568,id16011,id16014,id16025,id16026,id16027,id16028,id16029,id16030,id16031,id16032,id16033,id16034,id16035,id16036,id16037,id16038,id16039,id16040,id16041,id16116,id16117,id16118,id16119,id16120,id16121,id16122,id16123,id16124,id16125,id16126,id16127,id16128,id16129,id16130,id16131,id16132,id16133,id16134,id16135,id16136,id17656,id17657,id17658");
            return _BoostsDescription;
        }
    }

    /// <summary>
    /// Every caller receives the single cached instance, so adding to or removing from the returned
    /// array changes what all later reads of BoostsName return on this instance.
    /// </summary>
    public JSONArray BoostsName
    {
        get
        {
            if (_BoostsName != null)
            {
                return _BoostsName;
            }

            _BoostsName = new JSONArray();
            Language.AddRange(_BoostsName, "id833,id834,id835,id836,id837,id838,id839,id840,id841,id842,id843,id1924,id3141,id5658,id5659,id5660,id5661,id5662,id5663,id5664,id5665,id5666,id5667,id5668,id5669,id5670,id5671,id5672,id5673,id5674,id5675,id5676,id5677,id5678,id5679,id5680,id5681,id8120,id8121,id8122,id8123,id8124,id8125,id8126,id8127,id8128,id8129,id8130,id8131,id8132,id8133,id8134,id8135,id11428,id11429,id11440,id11441,id11442,id11443,id11444,id11445,id11446,id11447,id11448,id11478,id11479,id12851,id12852,id12853,id12854,id12855,id12856,id12857,id12858,id12859,id12860,id12861,id12862,id12863,id12864,id12865,id12866,id12867,id13197,id13198,id13199,id13200,id13201,id13202,id13203,id13204,id13205,id13206,id13207,id13208,id13209,id13210,id13211,id13212,id13651,id13652,id13653,id13654,id13709,id14738,id14739,id14740,id14741,id14742,id14743,id14744,id14745,id14774,id15527,id15528,id15529,id15530,id15531,id15532,id15533,id15534,id15535,id15536,id15537,id15538,id15539,id15540,id15541,id15542,id15543,id15544,id15545,id15546,id15547,id16010,id16013,id16042,id16043,id16044,id16045,id16046,id16047,id16048,id16049,id16050,id16051,id16052,id16053,id16054,id16055,id16056,id16057,id16058,id16059,id16060,id16061,id16062,id16063,id16064,id16065,id16066,id16067,id16068,id16069,id16070,id16071,id16072,id16073,id16074,id16075,id16076,id16077,id16078,id17524,id17653,id17654,id17655");
            return _BoostsName;
        }
    }

    public string BoostsWinName
    {
        get { return (string) Language.listId["id978"]; }
    }

    /// <summary>
    /// 8 keys, matching the count in ActiveBoostsCitySkins.
    /// </summary>
    public JSONArray CitySkins_Name
    {
        get
        {
            if (_CitySkins_Name != null)
            {
                return _CitySkins_Name;
            }

            _CitySkins_Name = new JSONArray();
            Language.AddRange(_CitySkins_Name, "id16581,id16582,id16583,id16584,id16585,id16586,id16587,id17125");
            return _CitySkins_Name;
        }
    }

    public string Development_Tab
    {
        get { return (string) Language.listId["id15673"]; }
    }

    public string Favorites_Tab
    {
        get { return (string) Language.listId["id15675"]; }
    }

    public string HeroOrShaman_Tab
    {
        get { return (string) Language.listId["id15674"]; }
    }

    public string ListFavoriteBoostsEmpty
    {
        get { return (string) Language.listId["id15668"]; }
    }

    public string ListFavoriteBoostsEmpty_Text
    {
        get { return (string) Language.listId["id15669"]; }
    }

    public string Military_Tab
    {
        get { return (string) Language.listId["id16590"]; }
    }

    /// <summary>
    /// The WinName captions draw on the id952 to id961 block, but not in the order of the
    /// properties: wood is id953, food id954, metal id955, stone id956 and silver id957. A
    /// caption's key therefore cannot be worked out from its neighbours here.
    /// </summary>
    public string WinNameAttackIncrease
    {
        get { return (string) Language.listId["id952"]; }
    }

    public string WinNameDefenceIncrease
    {
        get { return (string) Language.listId["id958"]; }
    }

    public string WinNameHeroXp
    {
        get { return (string) Language.listId["id959"]; }
    }

    public string WinNameNonAgression
    {
        get { return (string) Language.listId["id960"]; }
    }

    public string WinNameProductionFood
    {
        get { return (string) Language.listId["id954"]; }
    }

    public string WinNameProductionMetal
    {
        get { return (string) Language.listId["id955"]; }
    }

    public string WinNameProductionSilver
    {
        get { return (string) Language.listId["id957"]; }
    }

    public string WinNameProductionStone
    {
        get { return (string) Language.listId["id956"]; }
    }

    public string WinNameProductionWood
    {
        get { return (string) Language.listId["id953"]; }
    }

    public string WinNameUsageResourceFood
    {
        get { return (string) Language.listId["id961"]; }
    }

    /// <summary>
    /// These two prompts read the consecutive keys id1089 and id1090 but are separate entries, each
    /// looked up on its own.
    /// </summary>
    public string YouHaveActiveBoostOfThisCategory
    {
        get { return (string) Language.listId["id1089"]; }
    }

    public string YouSureYouWantToActivateNewBoost
    {
        get { return (string) Language.listId["id1090"]; }
    }

    /// <summary>
    /// Backing caches for the five list properties. Each starts null, is set on its property's
    /// first read and is never cleared anywhere in this class.
    /// </summary>
    private JSONArray _ActiveBoostsCitySkins;
    private JSONArray _ActiveBoostsDescription;
    private JSONArray _BoostsDescription;
    private JSONArray _BoostsName;
    private JSONArray _CitySkins_Name;
}
