/*
 * Supplies the texts for a report statistics dialog from the Language type. Six JSONArray
 * properties each build their list once per instance on first read, by passing a fixed
 * comma-separated id string to Language.AddRange, then return the cached array from a private
 * field. The four string properties instead index Language.listId afresh on every read. The lists
 * are independent of one another and of the strings, so they can be read in any order.
 */
using SimpleJson;

/// <summary>
/// Has no constructor logic; the six private backing fields are its only state, so each instance
/// builds its own lists.
/// </summary>
public class XReportsStatisticsDialog
{
    public JSONArray BonusType
    {
        get
        {
            // A non-null field returns the already built array. Callers then share one instance,
            // so any change one of them makes to it shows in all later reads.
            if (this._BonusType != null)
            {
                return this._BonusType;
            }
            // The array is assigned before AddRange runs, so the field is non-null even if the
            // fill throws, and AddRange is not called again for this instance.
            this._BonusType = new JSONArray();
            // Several hundred ids in separate runs are passed whole as one string, and the string
            // is processed only on the first read of BonusType.
            Language.AddRange(this._BonusType, "id12280,id12281,id12282,id12283,id12284,id12285,id12286,id12287,id12288,id12289,id12290,id12291,id12292,id12293,id12294,id12295,id12296,id12297,id12298,id12299,id12300,id12301,id12302,id12303,id12304,id12305,id12306,id12307,id12308,id12309,id12310,id12311,id12312,id12313,id12314,id12315,id12316,id12317,id12318,id12319,id12320,id12321,id12322,id12323,id12324,id12325,id12326,id12327,id12328,id12329,id12330,id12331,id12332,id12333,id12334,id12335,id12336,id12337,id12338,id12339,id12340,id12341,id12342,id12343,id12344,id12345,id12346,id12347,id12348,id12349,id12350,id12351,id12352,id12353,id12354,id12355,id12356,id12357,id12358,id12359,id12360,id12361,id12362,id12363,id12364,id12365,id12366,id12367,id12368,id12369,id12370,id12371,id12372,id12373,id12374,id12375,id12376,id12377,id12378,id12379,id12380,id12381,id12382,id12383,id12384,id12385,id12386,id12387,id12388,id12389,id12390,id12391,id12392,id12393,id12394,id12395,id12396,id12397,id12398,id12399,id12400,id12401,id12402,id12403,id12404,id12405,id12406,id12407,id12408,id12409,id12410,id12411,id12412,id12413,id12414,id12415,id12416,id12417,id12418,id12419,id12420,id12421,id12422,id12423,id12424,id12425,id12426,id12427,id12428,id12429,id12430,id12431,id12432,id12433,id12434,id12435,id12436,id12437,id12438,id12439,id12440,id12441,id12442,id12443,id12444,id12445,id12446,id13175,id13176,id13177,id13178,id13179,id13180,id13181,id13182,id13183,id13184,id13185,id13186,id13187,id13188,id13189,id13190,id13191,id13192,id13193,id13194,id13384,id13385,id13386,id13387,id13388,id13389,id13390,id13391,id13392,id13393,id13394,id13395,id13396,id13397,id13398,id13399,id13400,id13401,id13402,id13403,id13404,id13405,id13406,id13407,id13408,id13409,id13410,id13411,id13412,id13413,id13414,id13415,id13416,id13417,id13418,id13419,id13420,id13421,id13422,id13423,id13424,id13425,id13426,id13427,id13428,id13429,id13430,id13431,id13432,id13433,id13729,id13730,id13731,id13732,id13733,id13734,id13739,id14080,id14081,id14082,id14083,id14084,id14085,id14086,id14087,id14088,id14089,id14090,id14091,id14092,id14093,id14094,id14095,id14096,id14097,id14098,id14099,id14100,id14101,id14102,id14103,id14104,id14105,id14106,id14107,id14108,id14109,id14110,id14111,id14112,id14113,id14114,id14115,id14116,id14117,id14118,id14119,id14120,id14121,id14122,id14123,id14124,id14125,id14126,id14127,id14128,id14129,id14130,id14131,id14132,id14133,id14134,id14135,id14136,id14137,id14138,id14139,id14140,id14141,id14142,id14143,id14144,id14145,id14146,id14147,id14148,id14149,id14150,id14151,id14152,id14153,id14154,id14155,id14156,id14157,id14158,id14159,id14160,id14161,id14162,id14163,id14164,id14165,id14166,id14167,id14361,id14362,id14363,id14364,id14365,id14366,id14367,id14368,id14369,id14370,id14371,id14372,id14373,id14374,id14375,id14376,id14377,id14378,id14379,id14380,id14381,id14382,id14383,id14384,id14385,id14386,id14387,id14388,id14389,id14390,id14391,id14392,id14393,id14394,id14395,id14396,id14397,id14398,id14399,id14400,id14401,id15095,id15096,id15097,id15098,id15099,id15100,id15101,id15102,id15103,id15104,id15105,id15106,id15107,id15108,id15109,id15110,id15111,id15112,id15113,id15114,id15115,id15116,id15117,id15118,id15119,id15120,id15121,id15122,id15123,id15124,id15125,id15126,id15127,id15128,id15129,id15130,id15131,id15435,id15436,id15437,id15438");
            return this._BonusType;
        }
    }

    public JSONArray BuildingType
    {
        get
        {
            if (this._BuildingType != null)
            {
                return this._BuildingType;
            }
            this._BuildingType = new JSONArray();
            // Worked case: the first read passes these nine consecutive ids to AddRange, and every
            // later read returns that same array without touching Language.
            Language.AddRange(this._BuildingType, "id12447,id12448,id12449,id12450,id12451,id12452,id12453,id12454,id12455");
            return this._BuildingType;
        }
    }

    public JSONArray Effect
    {
        get
        {
            if (this._Effect != null)
            {
                return this._Effect;
            }
            this._Effect = new JSONArray();
            // Several hundred ids in runs with gaps between them. The skipped ids are simply
            // absent from the string, and AddRange receives the rest in the order written.
            Language.AddRange(this._Effect, "id15140,id15141,id15142,id15143,id15144,id15145,id15146,id15147,id15148,id15149,id15150,id15151,id15152,id15153,id15154,id15155,id15156,id15157,id15158,id15159,id15160,id15161,id15162,id15163,id15164,id15165,id15166,id15167,id15168,id15169,id15170,id15171,id15172,id15173,id15174,id15175,id15176,id15177,id15178,id15179,id15180,id15181,id15182,id15183,id15184,id15185,id15186,id15187,id15188,id15189,id15190,id15191,id15192,id15193,id15194,id15195,id15196,id15197,id15198,id15199,id15200,id15201,id15202,id15203,id15204,id15205,id15206,id15207,id15208,id15209,id15210,id15211,id15212,id15213,id15214,id16143,id16144,id16145,id16146,id16147,id16148,id16149,id16150,id16151,id16152,id16153,id16154,id16155,id16156,id16157,id16158,id16159,id16160,id16161,id16162,id16163,id16164,id16165,id16166,id16167,id16168,id16169,id16170,id16171,id16172,id16173,id16174,id16175,id16176,id16177,id16178,id16179,id16180,id16181,id16182,id16183,id16184,id16185,id16186,id16187,id16188,id16189,id16190,id16191,id16192,id16193,id16194,id16195,id16196,id16197,id16198,id16199,id16200,id16201,id16202,id16203,id16204,id16205,id16206,id16207,id16208,id16209,id16210,id16211,id16212,id16213,id16214,id16215,id16216,id16217,id16218,id16219,id16220,id16221,id16222,id16223,id16224,id16225,id16226,id16227,id16228,id16229,id16230,id16231,id16232,id16233,id16550,id16551,id16552,id16553,id16554,id16555,id16556,id16557,id16558,id16559,id16560,id16561,id16562,id16563,id16564,id16565,id16566,id16567,id16568,id16569,id16570,id16571,id16572,id16573,id16574,id16575,id16576,id16577,id16578,id16579,id17149,id17150,id17151,id17152,id17153,id17154,id17155,id17156,id17157,id17158,id17159,id17160,id17161,id17162,id17163,id17164,id17165,id17166,id17167,id17168,id17169,id17170,id17171,id17172,id17173,id17174,id17175,id17176,id17705,id17706,id17707,id17708,id17709,id17710,id17711,id17712,id17713,id17714,id17715,id17716,id17717,id17718,id17719,id17720,id17721,id17722,id17723,id17724,id17725,id17726,id17727,id17728,id17729,id17730,id17731,id17732,id17733,id17734,id17735,id17736,id17737,id17738,id17739,id17740,id17741,id17742,id17743,id17744,id17745,id17746,id17747,id17748,id17749,id17750,id17751,id17752,id17753,id17754,id17755,id17756,id17757,id17758,id17759,id17760,id17761,id17762,id17763,id17764,id17765,id17766,id17767,id17768,id17769,id17770,id17771,id17772,id17773,id17774,id17775,id17776,id17777,id17778,id17779,id17780,id17781,id17782,id17783,id17784,id17785,id17786,id17787,id17788,id17789,id17790,id17791,id17792,id17793,id17794,id17795,id17796,id17797,id17798,id17799,id17800,id17801,id17802,id17803,id17804,id17805,id17806,id17807,id17808,id17809,id17810,id17811,id17812,id17813,id17814,id17815,id17816,id17817,id17818,id17819,id17820,id17821,id17822,id17823,id17824,id17825,id17826,id17827,id17828,id17829,id17830,id18273,id18274,id18275,id18276,id18277,id18278,id18279,id18280,id18281,id18282,id18283,id18284,id18285,id18286,id18287,id18288,id18289,id18290,id18291,id18292,id18293,id18294,id18295,id18296,id18297,id18298,id18299,id18300,id18301,id18302,id18303,id18304,id18305,id18306,id18307,id18308,id18309,id18310,id18311,id18312,id18313,id18314,id18315,id18316,id18317,id18318,id18319,id18320,id18321,id18322,id18323,id18324,id18325,id18326,id18327,id18328,id18329,id18330,id18331,id18332,id18333,id18334,id18335,id18336,id18337,id18338");
            return this._Effect;
        }
    }

    public string Equipment
    {
        get
        {
            // Looked up on every read with no cached copy. A value under this key that is not a
            // string makes the cast throw here.
            return (string)Language.listId["id12457"];
        }
    }

    /// <summary>
    /// The lower-case name is kept as it stands, and callers must use this exact name. The list is
    /// built lazily from seventy-seven consecutive ids.
    /// </summary>
    public JSONArray heroSkill
    {
        get
        {
            if (this._heroSkill != null)
            {
                return this._heroSkill;
            }
            this._heroSkill = new JSONArray();
            Language.AddRange(this._heroSkill, "id12194,id12195,id12196,id12197,id12198,id12199,id12200,id12201,id12202,id12203,id12204,id12205,id12206,id12207,id12208,id12209,id12210,id12211,id12212,id12213,id12214,id12215,id12216,id12217,id12218,id12219,id12220,id12221,id12222,id12223,id12224,id12225,id12226,id12227,id12228,id12229,id12230,id12231,id12232,id12233,id12234,id12235,id12236,id12237,id12238,id12239,id12240,id12241,id12242,id12243,id12244,id12245,id12246,id12247,id12248,id12249,id12250,id12251,id12252,id12253,id12254,id12255,id12256,id12257,id12258,id12259,id12260,id12261,id12262,id12263,id12264,id12265,id12266,id12267,id12268,id12269,id12270");
            return this._heroSkill;
        }
    }

    public string hintForReport
    {
        get
        {
            // A plain lookup like Equipment. It shares nothing with the arrays, so it works even
            // if none of them has been built.
            return (string)Language.listId["id12596"];
        }
    }

    public string Opponent
    {
        get
        {
            return (string)Language.listId["id12459"];
        }
    }

    public JSONArray ReportBonusItemType
    {
        get
        {
            if (this._ReportBonusItemType != null)
            {
                return this._ReportBonusItemType;
            }
            this._ReportBonusItemType = new JSONArray();
            // Thirteen ids: a run of nine, then a single id, then a final run of three, all handed
            // to AddRange in one call.
            Language.AddRange(this._ReportBonusItemType, "id12271,id12272,id12273,id12274,id12275,id12276,id12277,id12278,id12279,id13174,id17234,id17235,id17236");
            return this._ReportBonusItemType;
        }
    }

    public JSONArray ReportBonusType
    {
        get
        {
            if (this._ReportBonusType != null)
            {
                return this._ReportBonusType;
            }
            this._ReportBonusType = new JSONArray();
            // Ids from several runs with gaps between them. Every instance passes this same fixed
            // string to AddRange on its own first read of ReportBonusType.
            Language.AddRange(this._ReportBonusType, "id12153,id12154,id12155,id12156,id12157,id12158,id12159,id12160,id12161,id12162,id12163,id12164,id12165,id12166,id12167,id12168,id12169,id12170,id12171,id12172,id12173,id12174,id12175,id12176,id12177,id12178,id12179,id12180,id12181,id12182,id12183,id12184,id12185,id12186,id12187,id12188,id12189,id12190,id12191,id12192,id12193,id12469,id12470,id12471,id12472,id12473,id12474,id12475,id12476,id14168,id14169,id14170,id14171,id14172,id14328,id14329,id14330,id14331,id14332,id14333,id14334,id14335,id14336,id14337,id14338,id14339,id14340,id14341,id14342,id14343,id14344,id14345,id14346,id14347,id14348,id14349,id14350,id14351,id14352,id14353,id14354,id14355,id14356,id14357,id14358,id14359,id14360,id15132,id15133,id15134,id15135,id15136,id15137,id15138,id15139");
            return this._ReportBonusType;
        }
    }

    public string Yours
    {
        get
        {
            // Its name pairs with Opponent, but the two are separate lookups under separate ids.
            return (string)Language.listId["id12458"];
        }
    }

    /// <summary>
    /// Backing field of BonusType. It is null until the first read, then holds the array returned
    /// by every later read, and only that property writes it.
    /// </summary>
    private JSONArray _BonusType;

    private JSONArray _BuildingType;

    private JSONArray _Effect;

    /// <summary>
    /// Backing field of heroSkill. It stays null, and its id list is never processed, if that
    /// property is never read.
    /// </summary>
    private JSONArray _heroSkill;

    private JSONArray _ReportBonusItemType;

    /// <summary>
    /// Last of the six backing fields. Each is written only inside its own property, so none of
    /// them can be reset from outside the class to force a rebuild.
    /// </summary>
    private JSONArray _ReportBonusType;
}
